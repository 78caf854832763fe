/*
 * Runs one count on a background thread over its own MMongo connection, so the caller does not
 * wait. The result lands in Count, or the exception in Error, and CountComputed is raised in both
 * cases. Handlers run on the worker thread, so any UI work they do must be marshalled to the UI
 * thread.
 */
using System;
using System.Threading;
using MongoDB.Bson;
using MongoDB.Driver;

namespace RenmeTo
{
    // Counts the documents matching a query on a background thread; CountComputed is raised on that thread.
    public class MCounter
    {
        private readonly MConnection _conn;
        private readonly string _db, _coll;
        private readonly BsonDocument _query;

        public MCounter(MConnection conn, string db, string coll, BsonDocument query)
        {
            _conn = conn; _db = db; _coll = coll; _query = query;
        }

        public event EventHandler CountComputed;
        public long Count { get; private set; }
        public Exception Error { get; private set; }

        public void Start()
        {
            // As a background thread, it does not keep the process alive.
            new Thread(() =>
            {
                try
                {
                    using (var m = new MMongo(_conn).Open())
                        Count = m.Collections.Fetch(_db, _coll).Count(new QueryDocument(_query ?? new BsonDocument()));
                }
                catch (Exception e) { Error = e; }
                // The handler is copied before the null check, so the check and the call see the
                // same value.
                var h = CountComputed;
                if (h != null) h(this, EventArgs.Empty);
            }) { IsBackground = true }.Start();
        }
    }
}
