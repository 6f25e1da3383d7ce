using TellaDor.HUD;
using UnityEngine;

namespace TellaDor.Services.Interop
{
    /// <summary>
    /// A result of an interop operation. Return code 0 is success; any other code is the server's (or the
    /// service's) error, shown to the user with the message as an error popup.
    /// </summary>
    public class InterOpResult : IInterOpResult
    {
        private const int ACCEPT_BUTTON = 1;

        private const string DEFAULT_TITLE = "Error";

        public InterOpResult(int returnCode, string message)
            : this(returnCode, message, false)
        {
        }

        public InterOpResult(int returnCode, string message, bool hasToInterrupt)
        {
            ReturnCode = returnCode;
            Message = message;
            HasToInterrupt = hasToInterrupt;
            Title = DEFAULT_TITLE;
        }

        public int ReturnCode { get; private set; }

        public string Message { get; private set; }

        public bool Success
        {
            get { return ReturnCode == 0; }
        }

        public bool HasToInterrupt { get; private set; }

        public int ErrorGroup { get; set; }

        public int ErrorCode { get; set; }

        public object PayLoad { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// The popup that shows this result: its title, message and, unless the error stops the simulator,
        /// the accept button.
        /// </summary>
        public PopUpData ToPopupData()
        {
            PopUpData popupData = ScriptableObject.CreateInstance<PopUpData>();
            popupData.title = Title;
            popupData.message = Message;
            popupData.buttons = HasToInterrupt ? 0 : ACCEPT_BUTTON;
            return popupData;
        }

        public override string ToString()
        {
            return string.Format("{0} [{1}] {2} (error {3}.{4})", GetType().Name, ReturnCode, Message, ErrorGroup, ErrorCode);
        }
    }
}
