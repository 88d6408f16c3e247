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
        /// Stem-branch date
        /// </summary>
        public string Tgdz { get; set; }
        
        /// <summary>
        /// Zodiac animal
        /// </summary>
        public string Sx { get; set; }
        
        /// <summary>
        /// Good to do today
        /// </summary>
        public string Appropriate { get; set; }

        /// <summary>
        /// To avoid today
        /// </summary>
        public string Quit { get; set; }

        /// <summary>
        /// Clashes with
        /// </summary>
        public string Crash { get; set; }

        /// <summary>
        /// Lucky gods to follow
        /// </summary>
        public string Jsyq { get; set; }

        /// <summary>
        /// Unlucky gods to avoid
        /// </summary>
        public string Xsyq { get; set; }

        /// <summary>
        /// Position of the foetus god
        /// </summary>
        public string Tsfw { get; set; }

        /// <summary>
        /// Pengzu's taboos
        /// </summary>
        public string Pzbj { get; set; }

        /// <summary>
        /// Name of the lunar mansion
        /// </summary>
        public string XxName { get; set; }

        /// <summary>
        /// Description of the lunar mansion
        /// </summary>
        public string XxDescription { get; set; }
    }
}
