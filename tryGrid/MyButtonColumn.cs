using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Smart.Web.UI.WebControls;

namespace tryGrid {
public class MyButtonColumn : SmartGridColumn{

/// <summary>
/// Both constructors call this, so every column gets the button.
/// </summary>
private void init() {
    Button b = new Button();
    b.Attributes["behavior"] = "url(htc/mybutton.htc)";
    base.ControlEditor = b;
    this.EditMode = EditMode.ReadOnly;
    this.HorizontalAlign = HorizontalAlign.Center;
    
}

public MyButtonColumn() {
init();
}

public MyButtonColumn(string columnName, string headerText) : base(columnName,headerText) {
init();
}


/// <summary>
/// Getter-only override; the editor is assigned through base in init and cannot be replaced from
/// outside.
/// </summary>
public override Control ControlEditor {
    get { return base.ControlEditor; }
}

    public override void Render(HtmlTextWriter writer) {
        Button b = ControlEditor as Button;
                        
        // The same Button renders every cell, so its text is cleared first: a null Value shows
        // an empty button, not the previous cell's text.
        b.Text = "";
        if(Value != null) {
            b.Text = Value.ToString();            
        }

        b.Attributes["columnName"] = this.ColumnName;
        b.Style.Add("width", "100%");
        
        b.RenderControl(writer);
    }
}

}
