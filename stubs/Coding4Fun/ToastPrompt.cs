// Stand-in for the Coding4Fun toolkit's ToastPrompt, the members the app calls: a toast control
// whose Show() puts its title on the phone's output ("[toast] title").
using System.Windows.Controls;
using Microsoft.Phone;

namespace Coding4Fun.Phone.Controls
{
    public class ToastPrompt : Control
    {
        public string Title { get; set; }

        public void Show()
        {
            PhoneOutput.Print("toast", Title);
        }
    }
}
