/*
 * Renders a tabbed view: a stylesheet link, a container div and inline script that hands chosen
 * web part titles to GenerateTabs. Two shared, personalized strings, the title list and the theme,
 * are edited through the CustomProperty that CreateEditorParts returns. OnInit builds the link and
 * div tree and installs RenderLayout as the render delegate. Render then writes the script
 * references before base.Render, which invokes that delegate. On Load the theme name becomes the
 * class of the scope div.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Utilities;


namespace SandboxTabWP.TabviewWP
{
    [ToolboxItemAttribute(false)]
    public class TabviewWP : WebPart
    {
        private string _WebPartTitles;
        private string _SelectedTheme;

        protected HtmlGenericControl csstheme;
        protected HtmlGenericControl tabsContainer;
        protected HtmlGenericControl tabScope;

        /// <summary>
        /// Returning the part itself makes its own properties the ones editors read and set.
        /// </summary>
        public override object WebBrowsableObject
        {
            get
            {
                return this; 
            }
        }


        [Personalizable(PersonalizationScope.Shared), WebBrowsable(true)]
        public string WebPartTitles
        {
            get { return _WebPartTitles; }
            set { _WebPartTitles = value; }
        }

        [WebBrowsable(true), Personalizable(PersonalizationScope.Shared)]
        public string SelectedTheme
        {
            // A null or empty value reads as "Redmond", so the class, the script and the editor
            // all see a theme name.
            get { return String.IsNullOrEmpty(_SelectedTheme) ? "Redmond" : _SelectedTheme; }
            set { _SelectedTheme = value; }
        }


        public TabviewWP()
        {
        }


        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            InitializeControl();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // For the theme "Redmond" the scope div renders with class="Redmond".
            tabScope.Attributes.Add("class", SelectedTheme);
        }


        public override EditorPartCollection CreateEditorParts()
        {
            ArrayList editorParts = new ArrayList();

            CustomProperty editorPart1 = new CustomProperty();
            // Deriving the ID from the part's ID keeps editors of several parts on one page
            // distinct.
            editorPart1.ID = this.ID + "_editorPart1";
            editorParts.Add(editorPart1);
           
            return new EditorPartCollection(editorParts);
        }


        public void SaveChanges()
        {
            // SetPersonalizationDirty tells the framework the shared properties changed so they
            // are stored.
            SetPersonalizationDirty();
        }


        public string RootWebUrl
        {
            get
            {
                return SPContext.Current.Site.RootWeb.Url;
            }
        }

        public string WebPartId
        {
            get
            {
                return this.ClientID;
            }
        }


        protected override void Render(HtmlTextWriter writer)
        {
            // The jQuery core is referenced first, and the later plugins depend on it. All four
            // are written before base.Render, so the inline script emitted by RenderLayout comes
            // after them.
            writer.Write(ReferenceScript("/Style%20Library/Tabview/JS/jquery-1.11.1.min.js"));
            writer.Write(ReferenceScript("/Style%20Library/Tabview/JS/jquery-ui.min.js"));
            writer.Write(ReferenceScript("/Style%20Library/Tabview/JS/jquery.cookie.min.js"));
            writer.Write(ReferenceScript("/Style%20Library/Tabview/JS/jquery.HBTabs.js"));

            base.Render(writer);
        }

        private string ReferenceScript(string ScriptUrl)
        {
            // CombineUrl joins the root web URL and the server-relative path with a single slash
            // between them.
            ScriptUrl = SPUrlUtility.CombineUrl(RootWebUrl, ScriptUrl);
            return String.Format("<script type=\"text/javascript\" src=\"{0}\"></script>", ScriptUrl);
        }


        private void InitializeControl()
        {
            csstheme = new HtmlGenericControl("link");
            csstheme.ID = "csstheme";
            csstheme.Attributes["rel"] = "stylesheet";
            csstheme.Attributes["type"] = "text/css";
            Controls.Add(csstheme);

            tabScope = new HtmlGenericControl("div");
            tabScope.ID = "tabScope";

            tabsContainer = new HtmlGenericControl("div");
            tabsContainer.ID = "tabsContainer";

            tabScope.Controls.Add(new LiteralControl("\r\n"));
            tabScope.Controls.Add(tabsContainer);
            tabScope.Controls.Add(new LiteralControl("\r\n"));
            Controls.Add(tabScope);

            // With the delegate set, base.Render draws the children through RenderLayout instead
            // of in their default order.
            SetRenderMethodDelegate(RenderLayout);
            // Page_Load runs only because it is subscribed here.
            this.Load += Page_Load;
        }

        private void RenderLayout(HtmlTextWriter writer, Control container)
        {
            csstheme.RenderControl(writer);
            writer.Write("\r\n\r\n");
            tabScope.RenderControl(writer);

            writer.Write("\r\n\r\n<script type=\"text/javascript\">\r\n");
            writer.Write("    jQuery(document).ready(function ($) {\r\n");
            writer.Write("        var strWebPartTitles = \"");
            // The titles are encoded so quotes or backslashes in them cannot end the JavaScript
            // string. A null value writes an empty string, which leaves webPartTitles undefined.
            writer.Write(HttpUtility.JavaScriptStringEncode(WebPartTitles));
            writer.Write("\";\r\n");
            writer.Write("        var webPartTitles;\r\n");
            writer.Write("        if (strWebPartTitles.length > 0) {\r\n");
            // The split does not trim, so "News, Links" yields "News" and " Links".
            writer.Write("            webPartTitles = strWebPartTitles.split(\",\");\r\n");
            writer.Write("        }\r\n\r\n");
            writer.Write("        var divId = '");
            // ClientID is the id the div actually renders with, so the script can find it.
            writer.Write(tabsContainer.ClientID);
            writer.Write("';\r\n");
            writer.Write("        GenerateTabs(webPartTitles, divId);\r\n");
            writer.Write("    });\r\n\r\n");

            writer.Write("    function ");
            // Prefixing the function name with the part's ClientID keeps two parts on one page
            // from overwriting each other's function.
            writer.Write(WebPartId);
            writer.Write("_loadselectedcssfile() {\r\n");
            writer.Write("        var rootWebUrl = \"");
            writer.Write(RootWebUrl);
            writer.Write("\";\r\n");
            writer.Write("        var filepath = rootWebUrl + \"/Style%20Library/Tabview/CSS/Redmond/jquery-ui.css\";\r\n");
            writer.Write("        var selTheme = \"");
            writer.Write(HttpUtility.JavaScriptStringEncode(SelectedTheme));
            writer.Write("\";\r\n\r\n");
            writer.Write("        if (selTheme != \"\")\r\n");
            writer.Write("            filepath = rootWebUrl + \"/Style%20Library/Tabview/CSS/\" + selTheme + \"/jquery-ui.css\";\r\n\r\n");
            // The link element is rendered above this script, so it exists when the href is set.
            writer.Write("        document.getElementById(\"");
            writer.Write(csstheme.ClientID);
            writer.Write("\").setAttribute(\"href\", filepath);\r\n");
            writer.Write("    }\r\n\r\n    ");
            writer.Write(WebPartId);
            writer.Write("_loadselectedcssfile();\r\n");
            writer.Write("</script>");
        }

    }
}
