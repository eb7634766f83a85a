namespace OLB_Center.WPF.Model.FIDIRParser
{
    /// <summary>
    /// What the search engine returns for an institution it found.
    /// </summary>
    public class FISearchResult
    {
        public FISearchResult(bool isActive, long serviceId, SearchType type, long id, string fiName)
        {
            ID = id;
            FIName = fiName;
        }

        public long ID { get; }
        public string FIName { get; }
    }
}
