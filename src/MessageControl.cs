/*
 * A panel showing a message with OK alone or OK and Cancel, passing the pressed button to the
 * controller.
 */
namespace CymeRel
{
    public partial class MessageControl : UserControl
    {
        public MessageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both buttons are set on every call because their visibility persists between messages.
        /// </summary>
        public void Show(string label)
        {
            okButton.Show();
            cancelButton.Show();
            messageLabel.Text = label;
            base.Show();
        }

        public void ShowOk(string label)
        {
            okButton.Show();
            cancelButton.Hide();
            messageLabel.Text = label;
            base.Show();
        }

        /// <summary>
        /// The controller decides the next state.
        /// </summary>
        private void OkButtonClick(object? sender, EventArgs e)
        {
            Controller.Instance.MessageOK();
        }

        private void CancelButtonClick(object? sender, EventArgs e)
        {
            Controller.Instance.MessageCancel();
        }
    }
}
