/*
 * Looks up a warning signal by id in an XML resource bundled with the library assembly. It returns
 * that signal's introduction and defense guide joined by "|", or the ERROR constant when no signal
 * matches.
 */
using System;
using System.Linq;
using System.Windows;
using System.Xml;
using System.Xml.Linq;

namespace RalneLio
{
    public class WarningParseUtil
    {
        public static string GetWarningInfo(string id)
        {
            //构建URI资源
            Uri uri = new Uri("/RalneLioRALDAREN;component/warningsingal.xml", UriKind.Relative);
            //利用Application调用此资源然后转换为资源流对象
            var info = Application.GetResourceStream(uri);
            //XML读取
            System.Xml.Linq.XElement root = XElement.Load(info.Stream);
            info.Stream.Dispose();
            var warnings = root.Elements("signal");
            // No match gives null. Two signal elements with the same id make SingleOrDefault
            // throw.
            var warning = warnings.SingleOrDefault(x => x.Attribute("id").Value == id);
            if (warning == null) { return Constants.ERROR; }
            // The result has the form introduction|defenseGuide.
            return warning.Element("introduction").Value + "|" + warning.Element("defenseGuide").Value;
        }
    }


}
