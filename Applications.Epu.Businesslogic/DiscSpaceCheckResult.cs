namespace Applications.Epu.Businesslogic
{
    /// <summary>
    /// Result object for the disc checker interface.
    /// </summary>
    public class DiscSpaceCheckResult
    {
        string message;
        string currentFolder;
        string newFolder;

        /// <summary>
        /// Warning Message
        /// </summary>
        public string Message
        {
            get { return message; }
        }

        /// <summary>
        /// The most specific drive path in which there is insufficient disc space available (e.g. c:\example\emptyfolder)
        /// </summary>
        public string CurrentFolder
        {
            get { return currentFolder; }
        }

        /// <summary>
        /// The alternative most specific folder within the CurrentFolder hierarchy which has enough disc space to alleviate the space folder (e.g. c:\example\folderwithSpace)
        /// </summary>
        public string NewFolder
        {
            get { return newFolder; }
            set { newFolder = value; }
        }

        /// <summary>
        /// Internal, so only this assembly creates results. NewFolder starts null and stays null
        /// until a caller assigns an alternative folder. It is the only value that can change after
        /// construction.
        /// </summary>
        internal DiscSpaceCheckResult(string message, string currentFolder)
        {
            this.message = message;
            this.currentFolder = currentFolder;
            this.newFolder = null;
        }
    }
}
