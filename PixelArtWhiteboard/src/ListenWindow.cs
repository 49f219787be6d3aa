/*
 * Holds the server settings entered before the editor starts listening, together with their
 * defaults. The message handlers read the server name, message of the day, guest flags and
 * connection limit from this object through Hub.Settings.ListenWindow. Attributes give each field
 * its label, range, length and hint. Ordered by their SortOrder values, the fields run Server
 * Name, MOTD, Port, Maximum Connections, Allow Guests, Guests Can Edit and Publish.
 */
using Elvito.Diamond;
using System;
using System.Windows.Forms;

namespace PixelArtWhiteboard
{
    [EditorDialogWindow("Begin Listening for Connections"), EditorDialogIcon("PixelArtWhiteboard.MainIcon.ico"), EditorDialogHeader(ShowHeader = true, HeaderTitle = "Begin Listening", HeaderDescription = "Enter the details of the server settings so that the Editor can begin listening.", HeaderImageNamespacePath = "PixelArtWhiteboard.Images.Listen.png"), EditorDialogFooter("Listen"), EditorDialogWidth(470), Serializable, SortOptions(false, false)]
    public class ListenWindow
    {
        /// <summary>
        /// Sent to each client as the server name in ServerDetails at login.
        /// </summary>
        private string memberServerName = "Badly Configured Editor";
        private string memberMessageOfTheDay = "Welcome to the server.";
        /// <summary>
        /// Both guest flags default to false. Guests are therefore refused at login, and once let
        /// in they cannot edit until GuestsCanEdit is enabled.
        /// </summary>
        private bool memberAllowGuests;
        private bool memberGuestsCanEdit;
        private bool memberPublish = true;
        /// <summary>
        /// LoginHandler refuses a login when the client count is greater than this value. With the
        /// default of 32, a count of 32 passes and a count of 33 is refused.
        /// </summary>
        private int memberMaximumConnections = 32;
        private short memberPort = 25551;
        
        public ListenWindow()
        {
        }


        [DisplayText("Server Name"), SortOrder(0), Accelerator('s'), Focus, LengthRange(2, 0x100)]
        public string ServerName
        {
            get { return memberServerName; }
            set { memberServerName = value; }
        }

        /// <summary>
        /// Sent as the MOTD in ServerDetails right after a successful login. It may be empty.
        /// </summary>
        [Multiline(100, false, true, true, ScrollBars.None, false), Accelerator('m'), DisplayText("MOTD"), LengthRange(0, 0x2000), SortOrder(8)]
        public string MessageOfTheDay
        {
            get { return memberMessageOfTheDay; }
            set { memberMessageOfTheDay = value; }
        }

        [AdditionalInformation("If enabled, anyone will be able to connect", AdditionalInformationLocation.Right, 0, true, AdditionalInformationColor.Blue), Accelerator('a'), DisplayText("Allow Guests"), SortOrder(30)]
        public bool AllowGuests
        {
            get { return memberAllowGuests; }
            set { memberAllowGuests = value; }
        }

        [Accelerator('e'), DisplayText("Guests Can Edit"), AdditionalInformation("If enabled, guests will be able to edit artwork", AdditionalInformationLocation.Right, 0, true, AdditionalInformationColor.Blue), SortOrder(40)]
        public bool GuestsCanEdit
        {
            get { return memberGuestsCanEdit; }
            set { memberGuestsCanEdit = value; }
        }

        [AdditionalInformation("Whether to show server in the public server list", AdditionalInformationLocation.Right, 0, true, AdditionalInformationColor.Blue), DisplayText("Publish Server"), Accelerator('p'), SortOrder(45)]
        public bool Publish
        {
            get { return memberPublish; }
            set { memberPublish = value; }
        }

        [EditorWidth(120), NumericRange(1.0, 30000.0, 0, 1.0), DisplayText("Maximum Connections"), Accelerator('c'), SortOrder(11)]
        public int MaximumConnections
        {
            get { return memberMaximumConnections; }
            set { memberMaximumConnections = value; }
        }

        [EditorWidth(120), Accelerator('p'), SortOrder(10)]
        public short Port
        {
            get { return memberPort; }
            set { memberPort = value; }
        }
    }
}
