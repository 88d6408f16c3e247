/*
 * Forwards a contact string and feedback text to FeedBack.Send and returns the string it produces;
 * exceptions from that call reach the awaiting caller.
 */
using System;
using System.Threading.Tasks;
using Weather.Mobile.Core.ViewModel;
using Weather.Mobile.Models;


namespace Weather.Mobile.ViewModels.ViewModel.User
{
    public class FeedBackViewModel : ViewModelBase
    {
        /// <summary>
        /// 发送
        /// </summary>
        /// <param name="contact"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public static async Task<string> Send(string contact, string content)
        {
            return await FeedBack.Send(contact, content);
        }
    }
}
