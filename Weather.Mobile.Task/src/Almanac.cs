namespace Weather.Mobile.Task
{
    /// <summary>
    /// Helper class to represent a almanac in the lock screen page.
    /// </summary>
    public class Almanac
    {
        /// <summary>
        /// Date
        /// </summary>
        public string DateString { get; set; }
        
        /// <summary>
        /// Week
        /// </summary>
        public string Week { get; set; }
        
        /// <summary>
        /// Lunar calendar
        /// </summary>
        public string Nl { get; set; }
        
        /// <summary>
        /// Good or bad days
        /// </summary>
        public string Tgdz { get; set; }
        
        /// <summary>
        /// Rushes
        /// </summary>
        public string Sx { get; set; }
        
        /// <summary>
        /// Taboo
        /// </summary>
        public string Appropriate { get; set; }

        /// <summary>
        /// Do it
        /// </summary>
        public string Quit { get; set; }

        /// <summary>
        /// Crash
        /// </summary>
        public string Crash { get; set; }

        /// <summary>
        /// good to go
        /// </summary>
        public string Jsyq { get; set; }

        /// <summary>
        /// xsyq
        /// </summary>
        public string Xsyq { get; set; }

        /// <summary>
        /// tsfw
        /// </summary>
        public string Tsfw { get; set; }

        /// <summary>
        /// pzbj
        /// </summary>
        public string Pzbj { get; set; }

        /// <summary>
        /// Name of jia 60
        /// </summary>
        public string XxName { get; set; }

        /// <summary>
        /// Description of jia 60
        /// </summary>
        public string XxDescription { get; set; }
    }
}
