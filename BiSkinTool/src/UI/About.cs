/*
 * Builds a fixed-size "about" dialog in code that cannot be maximized, with a label showing the
 * application's product name and version and a button that closes the form.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BiSkinTool.UI
{
    public class About : Form
    {
        public About()
        {
            Text = "关于";
            ClientSize = new Size(280, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Label label = new Label();
            // The label text is three lines joined by CRLF, and AutoSize lets it grow to fit
            // whatever name and version the assembly reports.
            label.Text = Application.ProductName + "\r\n皮肤工具\r\n版本 " + Application.ProductVersion;
            label.Location = new Point(20, 20);
            label.AutoSize = true;
            Button ok = new Button();
            ok.Text = "确定";
            ok.Location = new Point(190, 75);
            ok.Click += new System.EventHandler(OnOkClick);
            Controls.Add(label);
            Controls.Add(ok);
        }

        private void OnOkClick(object sender, System.EventArgs e)
        {
            Close();
        }
    }
}
