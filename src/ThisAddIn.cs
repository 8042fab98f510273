/*
 * Keeps the add-in's shared state in the static Globals: the constructor stores Word's Application
 * and publishes the instance, and CreateRibbonObjects puts one new RunRibbon in Globals.Ribbons
 * and hands the host an array copy of that list. Globals.ThisAddIn and Globals.Ribbons stay null
 * until those two have run.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Tools.Ribbon;

namespace WelbeLio
{
    // 插件入口: Windows 上由 VSTO 生成; 此处由宿主传入 Word 的 Application, 并取得插件的 ribbon
    public partial class ThisAddIn
    {
        internal Microsoft.Office.Interop.Word.Application Application;

        public ThisAddIn(Microsoft.Office.Interop.Word.Application application)
        {
            this.Application = application;
            Globals.ThisAddIn = this;
        }

        public IRibbonExtension[] CreateRibbonObjects()
        {
            Globals.Ribbons = new ThisRibbonCollection { new RunRibbon() };
            return Globals.Ribbons.ToArray();
        }
    }

    internal static class Globals
    {
        internal static ThisAddIn ThisAddIn { get; set; }

        internal static Microsoft.Office.Tools.Word.ApplicationFactory Factory { get; } = new Microsoft.Office.Tools.Word.ApplicationFactory();

        internal static ThisRibbonCollection Ribbons { get; set; }
    }

    internal class ThisRibbonCollection : List<IRibbonExtension>
    {
        internal RunRibbon RunRibbon
        {
            // First throws if the list holds no RunRibbon.
            get { return this.OfType<RunRibbon>().First(); }
        }
    }
}
