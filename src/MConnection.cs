/*
 * Holds the settings for one database server (kind, host, port, credentials, listed databases,
 * Mongo read preference and SSH tunnel fields), stored as XML attributes. Constructors set shared
 * defaults and then pick the standard port for the kind. The GetConnString overloads all end in
 * the (life, tout, initDB) form, which builds a provider-specific connection string; Duration
 * values become seconds through GetTimeout and GetLifetime. IsValid checks reachability by really
 * opening a connection. Equals compares connection identity without Name or SSH settings, and the
 * replica-set helpers split a comma-separated Server into host and port pairs.
 */
using System;
using System.Collections.Generic;
using MySql.Data.MySqlClient;
using MongoDB.Driver;
using System.Xml.Serialization;
using static RenmeTo.MUtil;
using Npgsql;
using System.Data.SqlClient;
using Renci.SshNet;
using Devart.Data.Universal;

namespace RenmeTo
{
    [XmlRoot("MConnection")]
    public class MConnection {
	    string _name;
	    string _server;
	    int _port;
        string _username;
        string _password;
        DBServer _dbType;

        int _sshPort;
        SshClient _sshClient;
        ForwardedPortLocal _portObj;

        /// <summary>
        /// Every instance starts from the same defaults: Name ends up "Private", Username and
        /// Password are empty strings, SshPort is 22 and pooling is on.
        /// </summary>
        public MConnection(DBServer type){
            _name = null;
            _server = "localhost";
            _port = 27017;
            _username = "";
            _password = "";
            _sshPort = 22;
            _sshClient = null;
            _portObj = null;
            _name = "Private";
            DBType = type;
            IsPooled = true;
            // ChangeDefaultPort switches on DBType, so it must run after DBType is assigned; it
            // replaces the placeholder 27017 with the port for the chosen kind.
            ChangeDefaultPort();
        }

        /// <summary>
        /// XmlSerializer needs a parameterless constructor. It builds a Mongo default here and then
        /// assigns each serialized attribute. Setting DBType through the property does not re-run
        /// ChangeDefaultPort, so Port keeps the value it already holds or the one read from the
        /// file.
        /// </summary>
        public MConnection() : this(DBServer.Mongo) { }

        /// <summary>
        /// The chained constructor runs first, so the explicit port replaces the default picked for
        /// the kind.
        /// </summary>
        public MConnection(DBServer type, string name, string server, int port):this(type){
            _name = name;
            _server = server;
            _port = port;
        }

        public MConnection(DBServer type, string server, int port) : this(type) {
            _server = server;
            _port = port;
        }

        public string GetConnString()
        {
            // Uses Duration.Long with no database, which gives a 28800-second lifetime and an
            // 1800-second timeout from the helpers below.
            return GetConnString(Duration.Long);
        }

        public string GetConnString(int life, int tout)
        {
            return GetConnString(life, tout, null);
        }

        public string GetConnString(Duration span)
        {
            return GetConnString(span, null);
        }

        public string GetConnString(Duration span, string db)
        {
            // Duration.Small, for example, gives life 3600 and tout 120.
            int life = GetLifetime(span);
            int tout = GetTimeout(span);
            return GetConnString(life, tout, db);
        }

        /// <summary>
        /// Only the Postgre and SqlServer strings include the lifetime; every kind except Mongo
        /// puts tout into a command or connection timeout. A DBType with no case here leaves the
        /// result null.
        /// </summary>
        public string GetConnString(int life, int tout, string initDB) {
            string portString = null;
            string extra2 = null;
            string constr = null;
            switch (DBType) {
                case DBServer.Mongo:
                    constr = ""; //we connect lazily
    		      	break;
                case DBServer.MySql:
                    // MySQL is the only kind that refuses to build a string without a database;
                    // IsValid builds its own MySQL string instead of calling this method.
                    if (string.IsNullOrEmpty(initDB))
                        throw new Exception("Database is required to connect.");
				    constr = string.Format(
						"Server={0};Uid={1};Pwd={2};Database={3};DefaultCommandTimeout={4};Port={5};Keepalive=60;ConvertZeroDateTime=True;",
 			    	    Server, Username, Password, initDB, tout, Port);
				    break;
                case DBServer.Postgre:
                    // Optional parts are collected in extra2: a null initDB leaves out the
                    // database, and a password is written only together with a username. For
                    // initDB "app", Username "u" and Password "p" the result is "Database=app;User
                    // Id=u;Password=p;".
                    extra2 = initDB == null? "": string.Format("Database={0};", initDB);
                    if (!string.IsNullOrEmpty(Username)) {
                        extra2 += string.Format("User Id={0};", Username);
                        if (!string.IsNullOrEmpty(Password))
                            extra2 += string.Format("Password={0};", Password);
                    }
    				constr = string.Format(
                    //http://www.devart.com/unidac/docs/PostgreSQLConnection_ConnectionOptions.htm
                        	"Server={0};Port={1};{2};Pooling=true;CommandTimeout={4};Keepalive=60;ConnectionLifetime={3};",
                        	//http://www.devart.com/dotconnect/postgresql/docs/PgSQLConnection_ConnectionOptions.htm?v=5.5.0.0#Pooling
        				    Server, Port, extra2, life, tout);
		          	break;
                // Takes the same optional parts as Postgre, but uses Host instead of Server and
                // writes no lifetime entry.
                case DBServer.NPostgre:
                    extra2 = initDB == null? "": string.Format("Database={0};", initDB);
                    if (!string.IsNullOrEmpty(Username)) {
                        extra2 += string.Format("User Id={0};", Username);
                        if (!string.IsNullOrEmpty(Password))
                            extra2 += string.Format("Password={0};", Password);
                    }
    				constr = string.Format(
                        	"Host={0};Port={1};{2};Pooling=true;CommandTimeout={4};Keepalive=60;",
        				    Server, Port, extra2, life, tout);
		          	break;
                case DBServer.SqlServer:
                    extra2 = initDB == null ? "" : string.Format("Initial Catalog={0};", initDB);
                    if (!string.IsNullOrEmpty(Username)) {
                        extra2 += string.Format("User Id={0};", Username);
                        if (!string.IsNullOrEmpty(Password))
                            extra2 += string.Format("Password={0};", Password);
                    }
				
    				// The default port 1433 is left out; any other port is appended after a comma,
    				// so Server "db" with Port 1500 yields "Data Source=db,1500;".
    				if (Port==1433)
					    portString = "";
                    else
                        portString = string.Format(",{0}", Port);
    				constr = string.Format(
                    //http://www.connectionstrings.com/sql-server-2008
		    	        	"Data Source={0}{1};{2}Pooling=true;Connection Lifetime={3};Connection Timeout={4};",
        				    Server, portString, extra2, life, tout);
		          	break;
            }
            return constr;
        }

        [XmlAttribute("Name")]
        public string Name {
            get { return _name; }
            set { _name = value; }
        }
        [XmlAttribute("Server")]
        public string Server {
            get { return _server; }
            set { _server = value; }
        }
        [XmlAttribute("Port")]
        public int Port {
            get { return _port; }
            set { _port = value; }
        }
        [XmlAttribute("Username")]
        public string Username {
    	    get { return _username; }
            // Null is stored as an empty string, here and in Password, so these getters never
            // return null and the IsNullOrEmpty checks in GetConnString only ever see empty
            // values.
            set {
                _username = value;
                if (_username == null)
                    _username = "";
            }
        }
        [XmlAttribute("Password")]
        public string Password {
    	    get { return _password; }
            set {
                _password = value;
                if (_password == null)
                    _password = "";
            }
        }
        [XmlAttribute("DBType")]
        public DBServer DBType
        {
            get { return _dbType; }
            set { _dbType = value; }
        }
        /// <summary>
        /// IsValid uses the first entry for both Postgres checks, and Equals compares the entries
        /// as an unordered set.
        /// </summary>
        [XmlArray("Databases")]
        public string[] Databases { get; set; }

        [XmlAttribute("IsPooled")]
        public bool IsPooled { get; set; }

        [XmlAttribute("MoReadPreference")]
        public MongoDB.Driver.ReadPreferenceMode MongoReadPreference { get; set; }

        [XmlAttribute("SshUseTunnel")]
        public bool SshUseTunnel { get; set; }

        [XmlAttribute("SshHost")]
        public string SshHost { get; set; }

        [XmlAttribute("SshUsername")]
        public string SshUsername { get; set; }

        [XmlAttribute("SshPass")]
        public string SshPass { get; set; }

        [XmlAttribute("SshPort")]
        public int SshPort {
            get { return _sshPort; }
            set { _sshPort = value; }
        }

        [XmlAttribute("SshSecurity")]
        public SshSecurity SshSecurityMethod { get; set; }

        [XmlAttribute("SshKeyFile")]
        public string SshKeyFile { get; set; }

        /// <summary>
        /// Opens a real connection for each kind and then closes it. A failed connect surfaces as
        /// the provider's exception, not as false; false is returned only for a kind with no case
        /// here.
        /// </summary>
        public bool IsValid {
            get{
                bool result = false;
                string firstDb = (Databases != null && Databases.Length > 0) ? Databases[0] : null;
                switch (DBType) {
                    case DBServer.Mongo:
                        var m = new MMongo(this, Duration.Small).Open();
    				    var c = m.Databases.Get();
                        result = true;
    				    break;
                    case DBServer.MySql:
                        // Built by hand without a Database part, because GetConnString throws for
                        // MySQL when no database is given.
                        var mc = new MySqlConnection(
        				    String.Format("Server={0};Uid={1};Pwd={2};Port={3};",
        				    Server, Username, Password, Port));
       				    mc.Open();
                        result = true;
        				mc.Close();
        				break;
                    case DBServer.Postgre:
                        // Both Postgres checks open the first database shown, as listing does.
                        var cnP = new Devart.Data.Universal.UniConnection(GetConnString(Duration.Long, firstDb));
       				    cnP.Open();
                        result = true;
        				cnP.Close();
        				break;
                    case DBServer.NPostgre:
                        var cn = new NpgsqlConnection(GetConnString(Duration.Long, firstDb));
       				    cn.Open();
                        result = true;
        				cn.Close();
        				break;
                    case DBServer.SqlServer:
                        // SQL Server connects with the Long duration and no initial catalog.
                        var cnS = new SqlConnection(GetConnString());
                        cnS.Open();
                        result = true;
                        cnS.Close();
                        break;
                }
                return result;
            }
        }

        public override string ToString(){
            if(_name==null)
                return "(unknown)";
            return _name;
        }

        /// <summary>
        /// Two connections are equal when port, server, credentials, kind, database list and Mongo
        /// read preference all match; Name, pooling and all SSH settings are ignored. Arguments
        /// that are not MConnection fall back to object.Equals, which is reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if(obj == null)
                return false;
            if(obj is MConnection) {
                var mo = obj as MConnection;
                if (Port != mo.Port)
                    return false;
                if (!EqualString(Server, mo.Server))
                    return false;
                if (!EqualString(Username, mo.Username))
                    return false;
                if (!EqualString(Password, mo.Password))
                    return false;
                if (DBType != mo.DBType)
                    return false;

                // A null list matches only another null list. Non-null lists are copied, sorted
                // and joined, so {"b","a"} equals {"a","b"} and the original arrays stay unsorted.
                if ((Databases == null && mo.Databases != null) || (Databases != null && mo.Databases == null))
                    return false;
                if (Databases != null) {
                    var thisDbs = new List<string>();
                    var moDbs = new List<string>();
                    thisDbs.AddRange(Databases);
                    moDbs.AddRange(mo.Databases);
                    thisDbs.Sort();
                    moDbs.Sort();
                    if (String.Join(",", thisDbs.ToArray()) != String.Join(",", moDbs.ToArray()))
                        return false;
                }
                if (MongoReadPreference != mo.MongoReadPreference)
                    return false;
                return true;
            }
            return base.Equals(obj);
        }

        /// <summary>
        /// Two nulls count as equal; otherwise the comparison is ordinal and case-sensitive, so
        /// "Host" and "host" differ.
        /// </summary>
        private bool EqualString(string one, string two) {
            if (one == null && two != null)
                return false;
            if (two == null && one != null)
                return false;
            return one == null || one.Equals(two);
        }

        /// <summary>
        /// Postgre and NPostgre share 5432; a kind with no case here keeps the port it already has.
        /// </summary>
        private void ChangeDefaultPort() {
            switch (DBType) {
                case DBServer.Mongo:
    		        _port=27017;
    		      	break;
                case DBServer.MySql:
    		        _port=3306;
    		        break;
                case DBServer.Postgre:
                case DBServer.NPostgre:
    		        _port=5432;
    		       	break;
                case DBServer.SqlServer:
    		        _port=1433;
    		       	break;
            }
        }

        /// <summary>
        /// Seconds
        /// </summary>
        public static int GetTimeout(Duration duration) {
            // Durations with no case fall back to 15 minutes, which is 900 seconds; Small gives
            // 120, Long 1800, and XtraLong 900 minutes, which is 54000 seconds.
            TimeSpan res = TimeSpan.FromMinutes(15);
            switch (duration)
            {
                case Duration.Small:
                    res = TimeSpan.FromMinutes(2);
                    break;
                case Duration.Long:
                    res = TimeSpan.FromMinutes(30);
                    break;
                case Duration.XtraLong:
                    res = TimeSpan.FromMinutes(900);
                    break;
            }
            return Convert.ToInt32(res.TotalSeconds);
        }

        /// <summary>
        /// Seconds
        /// </summary>
        public static int GetLifetime(Duration duration) {
            // Durations with no case fall back to 4 hours, which is 14400 seconds; Small gives
            // 3600, Long 28800 and XtraLong 43200.
            TimeSpan res = TimeSpan.FromHours(4);
            switch (duration) {
                case Duration.Small:
                    res = TimeSpan.FromHours(1);
                    break;
                case Duration.Long:
                    res = TimeSpan.FromHours(8);
                    break;
                case Duration.XtraLong:
                    res = TimeSpan.FromHours(12);
                    break;
            }
            return Convert.ToInt32(res.TotalSeconds);
        }

        /// <summary>
        /// Produces multi-line display text: the tunnel host and port, the local endpoint taken
        /// from Server and Port, the SSH credentials and the key file.
        /// </summary>
        public string TunnelConf()
        {
            return String.Format(@"SSH Security: {4}
Tunnel: {0}:{1} 
Local: {6}:{7}
Credential: {2}:{3}
SSH Key File: {5}", 
                      SshHost, 
                      SshPort, 
                      SshUsername,
                      SshPass, 
                      SshSecurityMethod,
                      SshKeyFile,
                      Server,
                      Port);
        }

        /// <summary>
        /// A comma in Server marks a list of hosts rather than a single host.
        /// </summary>
        public bool IsReplicaSet() {
            return Server != null && Server.Contains(",");
        }

        /// <summary>
        /// Key - server, Value - port
        /// </summary>
        public Dictionary<string,int> GetReplicaSets()
        {
            // Empty entries from doubled commas are dropped. A "host:port" entry keeps its own
            // port and a bare host takes Port, so Server "a:27018, b" with Port 27017 gives
            // a→27018 and b→27017. An entry with two colons throws, as do a non-numeric port and a
            // repeated host, the last one from Dictionary.Add; Server must not be null.
            var res = new Dictionary<string, int>();
            var newServers=Server.Split(new[]{","}, StringSplitOptions.RemoveEmptyEntries);
            foreach (var s in newServers)
            {
                var colon = s.Split(':');
                if (colon.Length == 2)
                    res.Add(colon[0].Trim(), Convert.ToInt32(colon[1].Trim()));
                else if (colon.Length == 1)
                    res.Add(colon[0].Trim(), Port);
                else throw new Exception("Bad server string: " + Server);
            }
            return res;
        }
    }
}
