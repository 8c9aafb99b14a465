// Stand-in for the VSTO runtime (Office's loader for add-ins), which is not to be had here: the
// ribbon controls, custom task panes and add-in base the add-in is written against. The controls
// hold their state and raise their events; the program that plays Office's part raises them
// through the Perform* methods.
namespace Microsoft.Office.Tools.Ribbon
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using Microsoft.Office.Core;

    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);

    public delegate void RibbonUIEventHandler(object sender, RibbonUIEventArgs e);

    public class RibbonControlEventArgs : EventArgs
    {
    }

    public class RibbonUIEventArgs : EventArgs
    {
    }

    public enum RibbonControlIdType
    {
        Custom,
        Office
    }

    public class RibbonControlId
    {
        public RibbonControlIdType ControlIdType { get; set; }
    }

    public abstract class RibbonBase : Component
    {
        protected RibbonBase(RibbonFactory factory)
        {
            Factory = factory;
        }

        public event RibbonUIEventHandler Load;

        public RibbonFactory Factory { get; }
        public IList<RibbonTab> Tabs { get; } = new List<RibbonTab>();
        public string Name { get; set; }
        public string RibbonType { get; set; }
        public RibbonUI RibbonUI { get; } = new RibbonUI();

        public void SuspendLayout()
        {
        }

        public void ResumeLayout(bool performLayout)
        {
        }

        public void PerformLoad()
        {
            Load?.Invoke(this, new RibbonUIEventArgs());
        }
    }

    /// <summary>
    /// Records what the add-in asks of the ribbon, for the host to act on.
    /// </summary>
    public sealed class RibbonUI : IRibbonUI
    {
        public int Invalidations { get; private set; }
        public string ActiveTabMso { get; private set; }

        public void Invalidate()
        {
            Invalidations++;
        }

        public void ActivateTabMso(string ControlID)
        {
            ActiveTabMso = ControlID;
        }
    }

    public class RibbonFactory
    {
        public RibbonTab CreateRibbonTab()
        {
            return new RibbonTab();
        }

        public RibbonGroup CreateRibbonGroup()
        {
            return new RibbonGroup();
        }

        public RibbonLabel CreateRibbonLabel()
        {
            return new RibbonLabel();
        }

        public RibbonDropDown CreateRibbonDropDown()
        {
            return new RibbonDropDown();
        }

        public RibbonButton CreateRibbonButton()
        {
            return new RibbonButton();
        }

        public RibbonToggleButton CreateRibbonToggleButton()
        {
            return new RibbonToggleButton();
        }

        public RibbonDropDownItem CreateRibbonDropDownItem()
        {
            return new RibbonDropDownItem();
        }
    }

    public abstract class RibbonComponent
    {
        public string Name { get; set; }
        public string Label { get; set; }
        public object Tag { get; set; }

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

    public class RibbonTab : RibbonComponent
    {
        public RibbonControlId ControlId { get; } = new RibbonControlId();
        public IList<RibbonGroup> Groups { get; } = new List<RibbonGroup>();
    }

    public abstract class RibbonControl : RibbonComponent
    {
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
    }

    public class RibbonGroup : RibbonControl
    {
        public IList<RibbonControl> Items { get; } = new List<RibbonControl>();
    }

    public class RibbonLabel : RibbonControl
    {
    }

    public class RibbonButton : RibbonControl
    {
        public event RibbonControlEventHandler Click;

        public RibbonControlSize ControlSize { get; set; }
        public Image Image { get; set; }
        public bool ShowImage { get; set; }
        public string ScreenTip { get; set; }

        public virtual void PerformClick()
        {
            Click?.Invoke(this, new RibbonControlEventArgs());
        }
    }

    public class RibbonToggleButton : RibbonButton
    {
        public bool Checked { get; set; }

        /// <summary>
        /// As in Office, the button's state flips before its handler runs.
        /// </summary>
        public override void PerformClick()
        {
            Checked = !Checked;
            base.PerformClick();
        }
    }

    public class RibbonDropDown : RibbonControl
    {
        public event RibbonControlEventHandler SelectionChanged;

        public IList<RibbonDropDownItem> Items { get; } = new List<RibbonDropDownItem>();
        public int SelectedItemIndex { get; set; }
        public RibbonDropDownItem SelectedItem => SelectedItemIndex < Items.Count ? Items[SelectedItemIndex] : null;
        public Image Image { get; set; }
        public bool ShowImage { get; set; }
        public bool ShowLabel { get; set; }

        public void PerformSelect(int index)
        {
            SelectedItemIndex = index;
            SelectionChanged?.Invoke(this, new RibbonControlEventArgs());
        }
    }

    public class RibbonDropDownItem : RibbonComponent
    {
    }
}

namespace Microsoft.Office.Tools
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class CustomTaskPane
    {
        internal CustomTaskPane(UserControl control, string title)
        {
            Control = control;
            Title = title;
        }

        public UserControl Control { get; }
        public string Title { get; }
        /// <summary>
        /// Setting Visible only stores the flag: no pane is shown or hidden here, unlike VSTO,
        /// where it shows or hides the task pane in Office's window.
        /// </summary>
        public bool Visible { get; set; }
        public int Width { get; set; }
    }

    public class CustomTaskPaneCollection : IEnumerable<CustomTaskPane>
    {
        private readonly List<CustomTaskPane> panes = new List<CustomTaskPane>();

        public CustomTaskPane Add(UserControl control, string title)
        {
            CustomTaskPane pane = new CustomTaskPane(control, title);
            panes.Add(pane);
            return pane;
        }

        public IEnumerator<CustomTaskPane> GetEnumerator()
        {
            return panes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class AddInBase : Component
    {
        public event EventHandler Startup;

        public CustomTaskPaneCollection CustomTaskPanes { get; } = new CustomTaskPaneCollection();

        public void PerformStartup()
        {
            Startup?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Microsoft.Office.Tools.Excel
{
    using Microsoft.Office.Tools.Ribbon;

    public class ApplicationFactory
    {
        public RibbonFactory GetRibbonFactory()
        {
            return new RibbonFactory();
        }
    }
}
