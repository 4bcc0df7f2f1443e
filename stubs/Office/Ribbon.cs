// Stand-in for VSTO's ribbon types (Microsoft.Office.Tools.Ribbon, Microsoft.Office.Core), not the
// real Office assemblies: plain objects that hold the ribbon's state. Events fire only on a user's
// action: a host or a test calls PerformClick, PerformSelect or PerformTextChange to act as the user.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Microsoft.Office.Core
{
    public enum RibbonControlSize { RibbonControlSizeRegular = 0, RibbonControlSizeLarge = 1 }
}

namespace Microsoft.Office.Tools.Ribbon
{
    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);
    public delegate void RibbonUIEventHandler(object sender, RibbonUIEventArgs e);

    public class RibbonControlEventArgs : EventArgs
    {
        public RibbonControl Control { get; internal set; }
    }

    public class RibbonUIEventArgs : EventArgs
    {
    }

    public enum RibbonControlIdType { Custom = 0, Office = 1 }

    public class RibbonControlId
    {
        public RibbonControlIdType ControlIdType { get; set; }
        public string OfficeId { get; set; }
    }

    public class RibbonPosition
    {
        public string OfficeId { get; private set; }
        public bool Before { get; private set; }

        public RibbonPosition BeforeOfficeId(string officeId)
        {
            return new RibbonPosition { OfficeId = officeId, Before = true };
        }

        public RibbonPosition AfterOfficeId(string officeId)
        {
            return new RibbonPosition { OfficeId = officeId };
        }
    }

    public abstract class RibbonComponent
    {
        public string Name { get; set; }
        public object Tag { get; set; }

        /// <summary>
        /// Layout calls have empty bodies in this stub. In VSTO they suspend the component's layout
        /// logic until ResumeLayout; here there is no layout, so nothing is deferred.
        /// </summary>
        public void SuspendLayout()
        {
        }

        public void ResumeLayout(bool performLayout)
        {
        }

        public void PerformLayout()
        {
        }
    }

    public class RibbonControl : RibbonComponent
    {
        public string Label { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public string ScreenTip { get; set; }
        public string SuperTip { get; set; }
        public Image Image { get; set; }
        public bool ShowImage { get; set; }
        public Microsoft.Office.Core.RibbonControlSize ControlSize { get; set; }
        public string SizeString { get; set; }

        internal void Raise(RibbonControlEventHandler handler)
        {
            handler?.Invoke(this, new RibbonControlEventArgs { Control = this });
        }
    }

    public class RibbonTab : RibbonControl
    {
        public RibbonControlId ControlId { get; } = new RibbonControlId();
        public IList<RibbonGroup> Groups { get; } = new List<RibbonGroup>();
    }

    public class RibbonDialogLauncher : RibbonComponent
    {
    }

    public class RibbonGroup : RibbonControl
    {
        public IList<RibbonControl> Items { get; } = new List<RibbonControl>();
        public RibbonPosition Position { get; set; }
        public RibbonDialogLauncher DialogLauncher { get; set; }
        public event RibbonControlEventHandler DialogLauncherClick;

        /// <summary>The user clicks the group's launcher; a group without one has nothing to click.</summary>
        public void PerformDialogLauncherClick()
        {
            if (DialogLauncher != null)
            {
                Raise(DialogLauncherClick);
            }
        }
    }

    public class RibbonButton : RibbonControl
    {
        public event RibbonControlEventHandler Click;

        public void PerformClick()
        {
            if (Enabled && Visible)
            {
                Raise(Click);
            }
        }
    }

    public class RibbonToggleButton : RibbonControl
    {
        public bool Checked { get; set; }
        public event RibbonControlEventHandler Click;

        /// <summary>The user clicks: the toggle flips, then Click is raised.</summary>
        public void PerformClick()
        {
            if (Enabled && Visible)
            {
                Checked = !Checked;
                Raise(Click);
            }
        }
    }

    public class RibbonDropDownItem : RibbonComponent
    {
        public string Label { get; set; }
    }

    public class RibbonDropDown : RibbonControl
    {
        public IList<RibbonDropDownItem> Items { get; } = new List<RibbonDropDownItem>();
        public RibbonDropDownItem SelectedItem { get; set; }
        public event RibbonControlEventHandler SelectionChanged;

        public void PerformSelect(RibbonDropDownItem item)
        {
            SelectedItem = item;
            Raise(SelectionChanged);
        }
    }

    public class RibbonEditBox : RibbonControl
    {
        public string Text { get; set; }
        public event RibbonControlEventHandler TextChanged;

        public void PerformTextChange(string text)
        {
            Text = text;
            Raise(TextChanged);
        }
    }

    public class RibbonFactory
    {
        public RibbonPosition RibbonPosition { get; } = new RibbonPosition();
        public RibbonTab CreateRibbonTab() { return new RibbonTab(); }
        public RibbonGroup CreateRibbonGroup() { return new RibbonGroup(); }
        public RibbonButton CreateRibbonButton() { return new RibbonButton(); }
        public RibbonToggleButton CreateRibbonToggleButton() { return new RibbonToggleButton(); }
        public RibbonDropDown CreateRibbonDropDown() { return new RibbonDropDown(); }
        public RibbonDropDownItem CreateRibbonDropDownItem() { return new RibbonDropDownItem(); }
        public RibbonEditBox CreateRibbonEditBox() { return new RibbonEditBox(); }
        public RibbonDialogLauncher CreateRibbonDialogLauncher() { return new RibbonDialogLauncher(); }
    }

    public class RibbonBase : System.ComponentModel.Component
    {
        public RibbonBase(RibbonFactory factory)
        {
            Factory = factory;
        }

        public RibbonFactory Factory { get; private set; }
        public IList<RibbonTab> Tabs { get; } = new List<RibbonTab>();
        public string Name { get; set; }
        public string RibbonType { get; set; }
        public object Context { get; internal set; }
        public event RibbonUIEventHandler Load;

        public void SuspendLayout()
        {
        }

        public void ResumeLayout(bool performLayout)
        {
        }

        internal void RaiseLoad()
        {
            Load?.Invoke(this, new RibbonUIEventArgs());
        }
    }

    public class RibbonCollectionBase
    {
        private readonly RibbonFactory factory;
        private object context;

        protected RibbonCollectionBase(RibbonFactory factory)
        {
            this.factory = factory;
        }

        /// <summary>The loaded ribbon of type T for this collection's context.</summary>
        protected T GetRibbon<T>() where T : RibbonBase
        {
            return Microsoft.Office.Tools.Outlook.AddInHost.Current?.Ribbons.OfType<T>().FirstOrDefault(r => Equals(r.Context, context));
        }

        protected T GetRibbonContextCollection<T>(object context) where T : RibbonCollectionBase
        {
            var collection = (T)Activator.CreateInstance(typeof(T), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new object[] { factory }, null);
            ((RibbonCollectionBase)collection).context = context;
            return collection;
        }
    }
}
