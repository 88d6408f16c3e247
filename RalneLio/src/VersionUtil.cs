/*
 * Holds the library version string in a static property that any caller can read or overwrite for
 * the whole process.
 */
namespace RalneLio
{
    public class VersionUtil
    {
        private static string _libVersion = "RALDAREN_WP_2.0.4";

        /// <summary>
        /// 唯一页面版本类型对应的Library版本
        /// </summary>
        public static string LibVersion
        {
            get { return VersionUtil._libVersion; }
            set { VersionUtil._libVersion = value; }
        }
    }
}
