using System.Windows.Forms;
using CYVATRA.Dialogs;

using MessageCode = CYVATRA.Dialogs.Messages.MessageCode;
using MessageType = CYVATRA.Dialogs.Messages.MessageType;

namespace CYVATRA
{
    /// <summary>
    /// Shows the user messages of Messages in the language chosen in Preferences.
    /// </summary>
    public static class Error
    {
        /// <summary>
        /// The text is formatted with arg, so "{0}" in a message is replaced by it.
        /// </summary>
        public static DialogResult ShowMessage(MessageCode code, string arg = "")
        {
            Messages.MessageData msg = Messages.Instance.getMessage(code);
            int lang = Preferences.Instance.GetLangId();
            string text = string.Format(msg.text[lang], arg);

            switch (msg.type)
            {
                case MessageType.QUESTION_TYPE:
                    return MessageBox.Show(text, msg.header[lang], MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                case MessageType.INFO_TYPE:
                    return MessageBox.Show(text, msg.header[lang], MessageBoxButtons.OK, MessageBoxIcon.Information);
                default:
                    return MessageBox.Show(text, msg.header[lang], MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static void ShowError(string text)
        {
            // The error header is the one every error message shares.
            Messages.MessageData msg = Messages.Instance.getMessage(MessageCode.ERROR_FATAL);
            MessageBox.Show(text, msg.header[Preferences.Instance.GetLangId()], MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
