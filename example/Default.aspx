<%@ Page Language="C#" %>
<%@ Import Namespace="System.Reflection" %>
<%@ Import Namespace="System.Web.UI.WebControls.WebParts" %>
<%@ Import Namespace="SandboxTabWP.TabviewWP" %>
<%-- Stands in for a SharePoint web part page: it holds three sample web parts and a TabviewWP, opens
     the part's editor pane and keeps the part's settings in application state. --%>
<script runat="server">
    // Mono's WebPart.Direction throws NotImplementedException, and Panel reads it when it renders.
    class PagePart : TabviewWP
    {
        public override ContentDirection Direction { get { return ContentDirection.NotSet; } set { } }
    }

    TabviewWP part;
    EditorPart editor;

    protected void Page_Init(object sender, EventArgs e)
    {
        part = new PagePart { ID = "TabviewWP1" };
        part.WebPartTitles = (string)Application["WebPartTitles"];
        part.SelectedTheme = (string)Application["SelectedTheme"];
        PartZone.Controls.Add(part);
        if (Request.QueryString["edit"] == null)
            return;
        editor = part.CreateEditorParts()[0];
        // Mono has no EditorZone: the part to edit and the zone are set as an editor zone sets them.
        typeof(EditorPart).GetField("webPartToEdit", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(editor, part);
        typeof(EditorPart).GetField("zone", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(editor, EditorZone);
        EditorZone.Controls.AddAt(0, editor);
        EditorZone.Visible = true;
    }

    protected void Page_PreRender(object sender, EventArgs e)
    {
        if (editor != null)
            editor.SyncChanges();
    }

    protected void OK_Click(object sender, EventArgs e)
    {
        try
        {
            editor.ApplyChanges();
        }
        // Mono's SetPersonalizationDirty throws NotImplementedException; keeping the settings is this page's part.
        catch (NotImplementedException)
        {
        }
        Application["WebPartTitles"] = part.WebPartTitles;
        Application["SelectedTheme"] = part.SelectedTheme;
        Response.Redirect("Default.aspx");
    }
</script>
<!DOCTYPE html>
<html>
<head><title>Tab view example</title></head>
<body>
<form id="form1" runat="server">
    <a href="Default.aspx?edit=1">Edit the tab view</a>
    <asp:Panel ID="EditorZone" runat="server" Visible="false">
        <asp:Button ID="OK" runat="server" Text="OK" OnClick="OK_Click" />
    </asp:Panel>
    <div class="ms-webpart-chrome"><h2 class="ms-webpart-titleText"><span>News</span></h2>
        <div class="ms-WPBody">The new office opens on Monday.</div></div>
    <div class="ms-webpart-chrome"><h2 class="ms-webpart-titleText"><span>Links</span></h2>
        <div class="ms-WPBody"><a href="Default.aspx">Home</a></div></div>
    <div class="ms-webpart-chrome"><h2 class="ms-webpart-titleText"><span>Events</span></h2>
        <div class="ms-WPBody">Team lunch on Friday at noon.</div></div>
    <asp:PlaceHolder ID="PartZone" runat="server" />
</form>
</body>
</html>
