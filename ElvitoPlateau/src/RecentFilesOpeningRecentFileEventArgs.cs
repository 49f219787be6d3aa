/*
 * Carries the path of the recent file being opened, fixed at construction, and a Handled flag that
 * starts false. A subscriber sets Handled to true to stop the default document load.
 */
using System;

namespace Elvito.Plateau
{
    public class RecentFilesOpeningRecentFileEventArgs : EventArgs
    {
        private string memberRecentFilePath;
        private bool memberHandled;

        public RecentFilesOpeningRecentFileEventArgs(string recentFilePath)
        {
            memberRecentFilePath = recentFilePath;
        }
        public string RecentFilePath
        {
            get
            {
                return memberRecentFilePath;
            }
        }
        public bool Handled
        {
            get
            {
                return memberHandled;
            }
            set
            {
                memberHandled = value;
            }
        }
    }
}
