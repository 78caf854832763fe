/*
 * Builds a driver MongoServer from an MConnection on Open and hands out helper objects bound to
 * it. Open builds the server only once; Close clears it, and the next Open rebuilds it. Through
 * SSH, the server address is a local port taken from TunnelPool, and Close asks the pool to
 * dismantle that tunnel. Dispose calls Close, so a using block releases both the connection and
 * the tunnel.
 */
using System;
using System.Linq;
using MongoDB.Driver;

namespace RenmeTo
{
    // One connection to the MongoDB server of an MConnection; reopenable after Close.
    public class MMongo : IDisposable
    {
        private readonly MConnection _conn;
        private readonly Duration _span;
        private MongoServer _server;
        /// <summary>
        /// Names the database whose last error LastError reads. It stays admin until StickTo is
        /// called.
        /// </summary>
        private string _db = "admin";

        public MMongo(MConnection conn) : this(conn, Duration.Small) { }

        public MMongo(MConnection conn, Duration span)
        {
            _conn = conn;
            _span = span;
        }

        public MMongo Open() { return Open(false); }

        // Connects now when connect, else on first use.
        public MMongo Open(bool connect)
        {
            // While a server exists, a repeated Open reuses it.
            if (_server == null)
            {
                var s = new MongoServerSettings
                {
                    SocketTimeout = TimeSpan.FromSeconds(MConnection.GetTimeout(_span)),
                    MaxConnectionLifeTime = TimeSpan.FromSeconds(MConnection.GetLifetime(_span)),
                    ReadPreference = new ReadPreference(_conn.MongoReadPreference)
                };
                if (_conn.SshUseTunnel)
                {
                    var t = TunnelPool.Get(_conn);
                    // A negative LocalPort marks a tunnel that did not open. The dismantle request
                    // is made before the throw, and _server stays null.
                    if (t.LocalPort < 0)
                    {
                        TunnelPool.RequestDismantle(_conn);
                        throw new Exception("Could not open the SSH tunnel to " + _conn.SshHost);
                    }
                    s.Server = new MongoServerAddress("127.0.0.1", t.LocalPort);
                }
                else
                    s.Servers = _conn.GetReplicaSets().Select(a => new MongoServerAddress(a.Key, a.Value)).ToArray();
                if (!string.IsNullOrEmpty(_conn.Username))
                    s.Credentials = new[] { MongoCredential.CreateCredential("admin", _conn.Username, _conn.Password) };
                _server = new MongoServer(s);
            }
            if (connect)
                _server.Connect();
            return this;
        }

        public void Close()
        {
            // Closing an unopened or already closed instance does nothing, so a second Dispose is
            // harmless.
            if (_server == null)
                return;
            _server.Disconnect();
            _server = null;
            if (_conn.SshUseTunnel)
                TunnelPool.RequestDismantle(_conn);
        }

        public void Dispose() { Close(); }

        // LastError reads this database's last error.
        public void StickTo(string db) { _db = db; }

        public GetLastErrorResult LastError() { return _server.GetDatabase(_db).GetLastError(); }

        public void MustBeMaster()
        {
            // A response with no ismaster field counts as false.
            if (!_server.GetDatabase("admin").RunCommand("isMaster").Response.GetValue("ismaster", false).ToBoolean())
                throw new Exception("The server is not the primary (master).");
        }

        // "2.6.12" gives 2006012: major, minor and patch by thousands.
        public static long ComputeVersion(string version)
        {
            // Only the first three parts are read, each by its leading digits. For example, "4.2"
            // gives 4002000, "3.0.0-rc1" gives 3000000, and a part with no leading digits counts
            // as 0.
            var p = version.Split('.');
            long r = 0;
            for (int i = 0; i < 3; i++)
            {
                int n = 0;
                if (i < p.Length)
                    int.TryParse(new string(p[i].TakeWhile(char.IsDigit).ToArray()), out n);
                r = r * 1000 + n;
            }
            return r;
        }

        /// <summary>
        /// Each read builds a new helper on the current server, so Open must come first.
        /// </summary>
        public MDatabases Databases { get { return new MDatabases(_server, _conn.Databases); } }
        public MCollections Collections { get { return new MCollections(_server); } }
        public MGridSys GridFS { get { return new MGridSys(_server); } }
        public MScript Script { get { return new MScript(_server); } }
        public MIndexes Indexes { get { return new MIndexes(_server); } }
        public MUsers Users { get { return new MUsers(_server); } }
    }
}
