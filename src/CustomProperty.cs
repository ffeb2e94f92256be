/*
 * Builds the edit panel for TabviewWP. It has a text box for a comma-separated list of web part
 * titles and a drop-down of theme names, taken from the subfolders of Tabview/CSS in the root
 * web's Style Library. SyncChanges copies the part's stored values into the controls. ApplyChanges
 * copies them back and marks the part's personalization as changed through SaveChanges.
 * SyncChanges calls EnsureChildControls first, while ApplyChanges reads the control fields as they
 * stand.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Microsoft.SharePoint;


namespace SandboxTabWP.TabviewWP
{
    class CustomProperty: EditorPart
    {
        private TextBox _webparttitles;
        private DropDownList _themelist;

        public CustomProperty()
        {
            Title = "Custom WebPart Properties";
        }

        /// <summary>
        /// Goes through EnsureChildControls so the text box exists before it is returned.
        /// </summary>
        private TextBox WebPartTitles
        {

            get
            {
                EnsureChildControls();
                return _webparttitles;
            }
        }


        public override bool ApplyChanges()
        {
            // WebPartToEdit is the TabviewWP whose CreateEditorParts created this editor.
            TabviewWP wp = WebPartToEdit as TabviewWP;
            wp.WebPartTitles = _webparttitles.Text;
            wp.SelectedTheme = _themelist.SelectedValue;
            // Without this, the new values are set on the part but not flagged for saving.
            wp.SaveChanges();
            return true;

        }


        public override void SyncChanges()
        {
            EnsureChildControls();
            TabviewWP wp = (TabviewWP)WebPartToEdit;
            _webparttitles.Text = wp.WebPartTitles;
            // A theme that is not among the theme folders, for example the "Redmond" default when
            // no such folder exists, is not selected, as setting SelectedValue to it would throw.
            if (_themelist.Items.FindByValue(wp.SelectedTheme) != null)
                _themelist.SelectedValue = wp.SelectedTheme;
        }

        protected override void CreateChildControls()
        {
            // Clearing first keeps a rebuild from adding a second text box and drop-down.
            Controls.Clear();

            _webparttitles = new TextBox();
            _webparttitles.Style.Add("width", "90%");
            Controls.Add(_webparttitles);

            _themelist = new DropDownList();
            _themelist.Style.Add("width", "90%");
            Controls.Add(_themelist);

            SPList list = SPContext.Current.Site.RootWeb.Lists["Style Library"];

            SPFolder cssFolder = null;

            // The search stops at the first "Tabview" folder and looks only at its direct "CSS"
            // child. If either folder is missing, cssFolder stays null and the drop-down stays
            // empty.
            foreach (SPFolder folder in list.RootFolder.SubFolders)
            {
                if (folder.Name == "Tabview")
                {
                    foreach (SPFolder csFolder in folder.SubFolders)
                    {
                        if (csFolder.Name == "CSS")
                        {
                            cssFolder = csFolder;
                            break;
                        }
                    }
                    break;
                }
            }

            if (cssFolder != null)
            {
                foreach (SPFolder folder in cssFolder.SubFolders)
                {
                    // The folder name is both text and value, so a folder "Redmond" yields the
                    // value "Redmond", which the part puts into the path
                    // CSS/Redmond/jquery-ui.css.
                    _themelist.Items.Add(new ListItem(folder.Name, folder.Name));
                }
         
            }

        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write("Display Webparts :");
            writer.WriteBreak();
            // The controls are rendered by hand so the labels can sit between them.
            _webparttitles.RenderControl(writer);
            writer.Write("Enter title of webparts to display ( comma seperated )");
            writer.Write(" ");
            writer.WriteBreak();
            writer.WriteBreak();
            writer.Write("Select Theme :");
            writer.WriteBreak();
            _themelist.RenderControl(writer);
            writer.Write(" ");
            writer.WriteBreak();
        }


    }
}
