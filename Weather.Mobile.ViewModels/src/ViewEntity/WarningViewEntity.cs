namespace Weather.Mobile.ViewModels.ViewEntity
{
    /// <summary>
    /// Display fields for one weather warning.
    /// </summary>
    public class WarningViewEntity
    {
        /// <summary>
        /// icon.
        /// </summary>
        public string Icon { get; set; }

        /// <summary>
        /// 发布内容。
        /// </summary>
        public string ReleaseContent { get; set; }

        /// <summary>
        /// 预警名称。
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 发布时间。
        /// </summary>
        public string ReleaseTime { get; set; }
    }
}
