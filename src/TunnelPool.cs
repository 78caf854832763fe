/*
 * Shares SSH port-forwarding tunnels among connections whose tunnel configuration strings are
 * equal. TunnelPool.Get reuses a pooled tunnel with a matching config and records the connection
 * as a user, or builds a new tunnel through Tunnel.Setup and adds it to the static list.
 * RequestDismantle removes the connection from its tunnel's users and, once none remain, drops the
 * tunnel from the list and tears it down. Tunnel holds the SSH client, the local forwarded port
 * and the connections using it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Renci.SshNet;

namespace RenmeTo
{
    internal sealed class TunnelPool
    {
        private static List<Tunnel> _tunnels;

        static TunnelPool()
        {
            _tunnels = new List<Tunnel>();
        }

        /// <summary>
        /// Returns null for connections that don't tunnel. Matching is exact string equality on
        /// TunnelConf, and the first match in the list is returned.
        /// </summary>
        public static Tunnel Get(MConnection conn)
        {
            if (!conn.SshUseTunnel)
                return null;
            
            string target = conn.TunnelConf();
            foreach (Tunnel tnl in _tunnels)
            {
                if (tnl.Config != target)
                    continue;
                
                if (!tnl.UsedBy.Contains(conn))
                    tnl.UsedBy.Add(conn);
                return tnl;
            }
            // A new tunnel lists the connection in UsedBy only if Setup gets through every step.
            Tunnel created = new Tunnel();
            created.Setup(conn);
            _tunnels.Add(created);

            return created;
        }

        /// <summary>
        /// Example: two connections share one tunnel. The first call leaves one user and the tunnel
        /// stays open; the second leaves zero, so the tunnel is removed and dismantled.
        /// </summary>
        public static void RequestDismantle(MConnection conn)
        {
            if (!conn.SshUseTunnel)
                return;
            
            string target = conn.TunnelConf();
            Tunnel live = null;
            foreach (Tunnel tnl in _tunnels)
            {
                if (tnl.Config != target)
                    continue;
                
                live = tnl;
                break;
            }
            if (live != null)
            {
                if (live.UsedBy.Contains(conn))
                    live.UsedBy.Remove(conn);
                
                if (live.UsedBy.Count == 0)
                {
                    _tunnels.Remove(live);
                    
                    // Fini
                    live.Dismantle();
                }
            }
        }
    }
    
    internal sealed class Tunnel
    {
        private static int PortRange;

        public string Config;
        public int LocalPort;
        public SshClient SshObject;
        public object PortObject;
        /// <summary>
        /// Connections sharing this tunnel; the pool dismantles it when this list becomes empty.
        /// </summary>
        public List<MConnection> UsedBy;

        public Tunnel()
        {
            Config = null;
            LocalPort = -1;
            SshObject = null;
            PortObject = null;
            UsedBy = new List<MConnection>();
        }

        /// <summary>
        /// Picks a local port by calling GetNextFreePort with 27018, authenticates by password or
        /// by key file (with SshPass as passphrase when it is set), connects, and forwards the
        /// local port to the Mongo server. Any exception runs Dismantle, which releases whatever
        /// was built and resets LocalPort to -1.
        /// </summary>
        public void Setup(MConnection conn)
        {
            if (!conn.SshUseTunnel)
                return;
            
            Config = conn.TunnelConf();
            
            try
            {
                // Find a local port to bind to..
                LocalPort = MUtil.TcpIp.GetNextFreePort(27018);
                
                // Allocate connection object
                if (conn.SshSecurityMethod == SshSecurity.Password)
                {
                    SshObject = new SshClient(conn.SshHost, conn.SshPort, conn.SshUsername,
                                              conn.SshPass);
                }
                else
                {
                    if (string.IsNullOrEmpty(conn.SshPass))
                        SshObject = new SshClient(conn.SshHost, conn.SshPort, conn.SshUsername,
                                                  (new PrivateKeyFile(File.OpenRead(conn.SshKeyFile))));
                    else
                        SshObject = new SshClient(conn.SshHost, conn.SshPort, conn.SshUsername,
                                                  (new PrivateKeyFile(File.OpenRead(conn.SshKeyFile), conn.SshPass)));
                }
                
                // Open connection
                SshObject.Connect();

                // Redirect from local to remote
                if (conn.IsReplicaSet())
                {
                    // If it is a replica set - we toggle the redirection to the 'real Mongo shard server' setup
                    Dictionary<string, int> addr = conn.GetReplicaSets();
                    
                    // Pick one of the set's servers..
                    string server = null;
                    // Leaves server as the last key in enumeration order. With an empty
                    // dictionary, server stays null and addr[null] throws, which lands in the
                    // catch.
                    foreach (string ip in addr.Keys)
                        server = ip;
                    
                    PortObject = new ForwardedPortLocal("127.0.0.1", (uint)LocalPort, server, (uint)addr[server]);
                }
                else
                    PortObject = new ForwardedPortLocal("127.0.0.1", (uint)LocalPort, conn.Server, (uint)conn.Port);

                // The port is attached to the connected client before Start, so forwarding runs
                // over that SSH session.
                SshObject.AddForwardedPort((ForwardedPort)PortObject);

                // Start the port
                ((ForwardedPort)PortObject).Start();
                UsedBy.Add(conn);
            }
            catch (System.Exception e)
            {
                Dismantle();
            }
        }

        /// <summary>
        /// Stops forwarding before disconnecting the client it runs over. Each field is
        /// null-checked and cleared, so this also works after a partial Setup or a second call.
        /// </summary>
        public void Dismantle()
        {
            // If forwarding..
            if (PortObject != null)
            {
                ((ForwardedPort)PortObject).Stop();
                ((ForwardedPortLocal)PortObject).Dispose();
                PortObject = null;
            }
            
            if (SshObject != null)
            {
                SshObject.Disconnect();
                SshObject.Dispose();
                SshObject = null;
            }

            LocalPort = -1;
        }

        /// <summary>
        /// Same teardown as Dismantle. Tunnel does not declare IDisposable, so a using block can't
        /// call this.
        /// </summary>
        public void Dispose()
        {
            Dismantle();
        }
    }
}
