namespace ReaderControlUHF
{
    /// <summary>
    /// One row of the tag list, as the main window hands it to the read/write dialog.
    /// </summary>
    internal struct localRFIDTag
    {
        public string Antenna;
        public string TagID;
        public string EPC;
        public int ReadCount;
        public string Time;
    }
}
