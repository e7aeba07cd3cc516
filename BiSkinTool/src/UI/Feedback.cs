/*
 * Lays out, by absolute coordinates, a form with a multi-line problem box, a one-line e-mail box
 * and a send button. Clicking send passes both texts to the network helper and reports the outcome
 * in a message box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BiSkinTool.util;

namespace BiSkinTool.UI
{
    /// <summary>
    /// Sends the typed problem and e-mail address with NetUtil.sendFeedback.
    /// </summary>
    public class Feedback : Form
    {
        /// <summary>
        /// Both boxes are fields so that the click handler can read their text after the
        /// constructor has placed them.
        /// </summary>
        private TextBox _content = new TextBox();
        private TextBox _email = new TextBox();

        public Feedback()
        {
            Text = "反馈问题";
            ClientSize = new Size(360, 250);
            StartPosition = FormStartPosition.CenterParent;
            Label contentLabel = new Label();
            contentLabel.Text = "问题描述：";
            contentLabel.Location = new Point(10, 10);
            _content.Multiline = true;
            _content.Bounds = new Rectangle(10, 32, 340, 140);
            Label emailLabel = new Label();
            emailLabel.Text = "邮箱：";
            emailLabel.Location = new Point(10, 182);
            emailLabel.Width = 50;
            _email.Bounds = new Rectangle(60, 180, 290, 21);
            Button send = new Button();
            send.Text = "发送";
            send.Location = new Point(275, 215);
            send.Click += new EventHandler(OnSendClick);
            Controls.AddRange(new Control[] { contentLabel, _content, emailLabel, _email, send });
        }

        private void OnSendClick(object sender, EventArgs e)
        {
            try
            {
                // If sending throws, the catch shows the exception's message and the form stays
                // open with the typed text. Close is reached only after a send that did not throw.
                NetUtil.sendFeedback(_content.Text, _email.Text);
                MessageBox.Show("反馈已发送，谢谢！", "提示");
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("反馈发送失败：" + ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
