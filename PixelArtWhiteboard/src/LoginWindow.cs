using Elvito.Diamond;
using System;

namespace PixelArtWhiteboard
{
    /// <summary>
    /// Dialog model for connecting to a server. The defaults reach a server listening on this
    /// machine with the default ListenWindow port.
    /// </summary>
    [EditorDialogWindow("Connect to Server"), EditorDialogIcon("PixelArtWhiteboard.MainIcon.ico"), EditorDialogHeader(ShowHeader = true, HeaderTitle = "Connect to Server", HeaderDescription = "Enter the address of the server and the name to log in with.", HeaderImageNamespacePath = "PixelArtWhiteboard.Images.User.png"), EditorDialogWidth(470), Serializable, SortOptions(false, false)]
    public class LoginWindow
    {
        private string memberServerAddress = "127.0.0.1";
        private int memberServerPort = 25551;
        private string memberUsername = Environment.UserName;
        private string memberPassword;

        public LoginWindow()
        {
        }

        [DisplayText("Server Address"), SortOrder(0), Accelerator('a'), LengthRange(1, 0x100)]
        public string ServerAddress
        {
            get { return memberServerAddress; }
            set { memberServerAddress = value; }
        }

        [DisplayText("Port"), EditorWidth(120), Accelerator('p'), SortOrder(1)]
        public int ServerPort
        {
            get { return memberServerPort; }
            set { memberServerPort = value; }
        }

        /// <summary>
        /// The server refuses a name that is empty or longer than 50 characters.
        /// </summary>
        [DisplayText("Username"), SortOrder(2), Accelerator('u'), Focus, LengthRange(1, 50)]
        public string Username
        {
            get { return memberUsername; }
            set { memberUsername = value; }
        }

        /// <summary>
        /// Left empty to log in as a guest.
        /// </summary>
        [DisplayText("Password"), Password, SortOrder(3), Accelerator('w')]
        public string Password
        {
            get { return memberPassword; }
            set { memberPassword = value; }
        }

        public LoginWindow Copy()
        {
            return (LoginWindow)MemberwiseClone();
        }
    }
}
