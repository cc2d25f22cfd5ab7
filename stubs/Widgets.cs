// Stand-in for the Talretec UI framework's views and widgets (Talretec.Controls.Views, .Widgets).
// A view builds its widgets from its layout file, Resources/{layout}: each element names a widget
// type and carries its id. Nothing is drawn; a widget raises Commanding when the user (or the
// code) changes it, and a click on a button raises it too.
namespace Talretec.Controls.Views
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using Hnc.Controls.Manager;
    using Talretec.Controls.Widgets;

    public class View
    {
        private readonly List<Widget> widgets = new List<Widget>();

        public View(Engine engine, string layoutFile)
        {
            Engine = engine;
            foreach (XElement element in XElement.Load(PathManager.ExeDir + "Resources/" + layoutFile).Descendants())
            {
                Type type = Type.GetType("Talretec.Controls.Widgets." + element.Name.LocalName);
                if (type == null)
                    continue;
                Widget widget = (Widget)Activator.CreateInstance(type);
                widget.Load(element);
                widgets.Add(widget);
            }
        }

        public Engine Engine { get; }

        public Widget Find(string id, bool recursive)
        {
            return widgets.FirstOrDefault(w => w.Id == id);
        }
    }

    public class Dialog : View
    {
        private bool isOpen;

        public Dialog(Engine engine, string layoutFile) : base(engine, layoutFile)
        {
        }

        public string Caption { get; set; }
        public bool? DialogResult { get; private set; }

        public bool? ShowDialog()
        {
            isOpen = true;
            if (Find("IDC_Ok", true) is Button ok)
                ok.Commanding += (s, e) => OnOK();
            if (Find("IDC_Cancel", true) is Button cancel)
                cancel.Commanding += (s, e) => Close(false);
            OnInitDialog();
            if (isOpen)
                Engine.AtModal(this, 0);
            if (isOpen)
                Close(false);
            return DialogResult;
        }

        private void Close(bool? result)
        {
            isOpen = false;
            DialogResult = result;
            OnClosed();
        }

        protected virtual void OnInitDialog()
        {
        }

        protected virtual void OnOK()
        {
            Close(true);
        }

        protected virtual void OnClosed()
        {
        }
    }
}

namespace Talretec.Controls.Widgets
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Xml.Linq;

    public class Widget
    {
        public string Id { get; private set; }
        public string Caption { get; set; }
        public bool IsEnabled { get; set; } = true;
        public AttrType.Visibility Visibility { get; set; }

        public event EventHandler Commanding;

        public virtual void Load(XElement element)
        {
            Id = (string)element.Attribute("id");
        }

        /// <summary>A user's click; a disabled widget takes none.</summary>
        public void Click()
        {
            if (IsEnabled)
                Raise();
        }

        protected void Raise()
        {
            Commanding?.Invoke(this, EventArgs.Empty);
        }
    }

    public class Button : Widget { }
    public class DialogButton : Button { }
    public class Label : Widget { }
    public class Separator : Widget { }

    public class Check : Widget
    {
        private bool? isChecked;

        public bool? IsChecked
        {
            get { return isChecked; }
            set { isChecked = value; Raise(); }
        }
    }

    public class Edit : Widget
    {
        private string text = string.Empty;

        public string Text
        {
            get { return text; }
            set { text = value; Raise(); }
        }
    }

    public class Password : Edit { }

    public class RichEdit : Edit
    {
        public bool IsEditable { get; set; } = true;
    }

    public interface ISelectEditable
    {
        int SelectedIndex { get; set; }
    }

    /// <summary>A tab bar; its pages are the widgets inside it, in layout order.</summary>
    public class Tab : Widget, ISelectEditable
    {
        public int SelectedIndex { get; set; }
    }

    /// <summary>A list of Data items (the layout may hold them as &lt;item&gt; text), several selectable.</summary>
    public class List : Widget, ISelectEditable
    {
        private readonly List<Data> items = new List<Data>();

        public List<int> SelectedIndexes { get; } = new List<int>();
        public int ItemsCount => items.Count;

        public override void Load(XElement element)
        {
            base.Load(element);
            items.AddRange(element.Elements("item").Select(e => new Data(e.Value)));
        }

        public int SelectedIndex
        {
            get { return SelectedIndexes.Count == 0 ? -1 : SelectedIndexes[0]; }
            set
            {
                SelectedIndexes.Clear();
                if (value >= 0 && value < items.Count)
                    SelectedIndexes.Add(value);
                Raise();
            }
        }

        public Data GetItemAt(int index)
        {
            return items[index];
        }

        public void AddItem(Data item)
        {
            items.Add(item);
            Raise();
        }

        public void RemoveItemAt(int index)
        {
            items.RemoveAt(index);
            SelectedIndexes.Remove(index);
            for (int i = 0; i < SelectedIndexes.Count; i++)
                if (SelectedIndexes[i] > index)
                    SelectedIndexes[i]--;
            Raise();
        }
    }

    /// <summary>A table of rows; CheckableIndexes holds the indexes of the rows the user has checked.</summary>
    public class ListView : Widget
    {
        public DataTable dataTable = new DataTable();
        public List<int> CheckableIndexes = new List<int>();
    }
}
