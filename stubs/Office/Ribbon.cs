// Stand-in for the VSTO runtime's ribbon (Microsoft.Office.Tools.Ribbon, Microsoft.Office.Tools.Word's
// ApplicationFactory, Microsoft.Office.Core's IRibbonUI): only the members the add-in calls, under their
// real names. PerformLoad and PerformClick are the host's: they raise what Word raises.
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public interface IRibbonUI
    {
        void ActivateTab(string ControlID);
    }
}

namespace Microsoft.Office.Tools.Word
{
    /// <summary>
    /// A concrete class here that returns a new RibbonFactory; in VSTO, ApplicationFactory is an
    /// interface the runtime implements.
    /// </summary>
    public class ApplicationFactory
    {
        public Microsoft.Office.Tools.Ribbon.RibbonFactory GetRibbonFactory()
        {
            return new Microsoft.Office.Tools.Ribbon.RibbonFactory();
        }
    }
}

namespace Microsoft.Office.Tools.Ribbon
{
    public delegate void RibbonUIEventHandler(object sender, RibbonUIEventArgs e);

    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);

    public class RibbonUIEventArgs : System.EventArgs { }

    public class RibbonControlEventArgs : System.EventArgs { }

    public interface IRibbonExtension { }

    /// <summary>
    /// Also a class here; in VSTO, RibbonFactory is an interface.
    /// </summary>
    public class RibbonFactory
    {
        public RibbonTab CreateRibbonTab() { return new RibbonTab(); }
        public RibbonGroup CreateRibbonGroup() { return new RibbonGroup(); }
        public RibbonButton CreateRibbonButton() { return new RibbonButton(); }
        public RibbonSeparator CreateRibbonSeparator() { return new RibbonSeparator(); }
        public RibbonLabel CreateRibbonLabel() { return new RibbonLabel(); }
    }

    public class RibbonControl
    {
        public string Name { get; set; }
        public bool Enabled { get; set; } = true;
    }

    public class RibbonTab : RibbonControl
    {
        public string Label { get; set; }
        public IList<RibbonGroup> Groups { get; } = new List<RibbonGroup>();
    }

    public class RibbonGroup : RibbonControl
    {
        public string Label { get; set; }
        public IList<RibbonControl> Items { get; } = new List<RibbonControl>();
    }

    public class RibbonButton : RibbonControl
    {
        public string Label { get; set; }
        public event RibbonControlEventHandler Click;

        public void PerformClick()
        {
            if (Click != null)
            {
                Click(this, new RibbonControlEventArgs());
            }
        }
    }

    public class RibbonLabel : RibbonControl
    {
        public string Label { get; set; }
    }

    public class RibbonSeparator : RibbonControl { }

    public class RibbonBase : System.ComponentModel.Component, IRibbonExtension
    {
        public RibbonBase(RibbonFactory factory)
        {
            Factory = factory;
        }

        public RibbonFactory Factory { get; private set; }
        public string Name { get; set; }
        public IList<RibbonTab> Tabs { get; } = new List<RibbonTab>();
        public Microsoft.Office.Core.IRibbonUI RibbonUI { get; } = new RibbonUIHost();
        public event RibbonUIEventHandler Load;

        public void PerformLoad()
        {
            if (Load != null)
            {
                Load(this, new RibbonUIEventArgs());
            }
        }

        // The host shows one tab at a time; the stand-in has no other tab to switch from.
        private class RibbonUIHost : Microsoft.Office.Core.IRibbonUI
        {
            /// <summary>
            /// Ignores ControlID and changes nothing, whereas Office brings the named custom tab to
            /// the front.
            /// </summary>
            public void ActivateTab(string ControlID) { }
        }
    }
}
