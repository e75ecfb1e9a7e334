/*
 * Holds what one worker thread needs: a connection string, a segment number, a sync object, sync
 * and PC IDs and a Transmitted flag, plus a public ManualResetEvent that other threads can wait on
 * or set.
 */
namespace GP_GOConnector
{
    public class ThreadObject
    {
        //used to store information relating to thread instances
        private string connection;
        private IGOConnector.SyncObject so;
        private int segment;
        public string Connection { get { return connection; } set { connection = value; } }
        public int Segment { get { return segment; } set { segment = value; } }
        public IGOConnector.SyncObject SyncObj { get { return so; } set { so = value; } }
        public int SyncID { get; set; }        
        public int PCID { get; set; }
        public bool Transmitted { get; set; }

        public System.Threading.ManualResetEvent _doneEvent;
    }
}
