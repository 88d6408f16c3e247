/*
 * An empty phone page subclass that adds no members or behaviour.
 */
using Microsoft.Phone.Controls;

namespace Weather.Mobile
{
    public class Resource : PhoneApplicationPage
    {
        public Resource()
        {
            
        }
    }
}
