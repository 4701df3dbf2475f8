namespace Packets
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.ComponentModel;
    using System.Security.Authentication;

    /// <summary>
    /// Allows you to create a packetmanager that listens and accepts connect requests and constructs packetmanagers.
    /// It holds all packetmanagers by name.
    /// </summary>
    public class PacketManagerCollection
    {
        #region information
        /// <summary>
        /// Information about the listener.
        /// </summary>
        public Info info = new Info();
        /// <summary>
        /// Information about the listener: its port and the total speeds.
        /// </summary>
        public class Info
        {
            /// <summary>
            /// port listening.
            /// </summary>
            public int portlistening;
            /// <summary>
            /// total download speed.
            /// </summary>
            public int totalspeeddownload;
            /// <summary>
            /// total upload speed.
            /// </summary>
            public int totalspeedupload;
        }
        #endregion 
        #region events
        /// <summary>
        /// called when a peer has connected
        /// </summary>
        /// <param name="pm">the packetmanager of the peer.</param>
        public delegate void dConnected(PacketManager pm);
        /// <summary>
        /// Occurs when a peer has connected.
        /// </summary>
        public event dConnected Connected;
        /// <summary>
        /// called when a peer has disconnected
        /// </summary>
        /// <param name="pm">the packetmanager of the peer.</param>
        public delegate void dDisconnected(PacketManager pm);
        /// <summary>
        /// Occurs when a peer has disconnected.
        /// </summary>
        public event dDisconnected Disconnected;
        /// <summary>
        /// called when a user is to be looked up by name and password
        /// </summary>
        /// <param name="pm">the packetmanager of the peer.</param>
        /// <param name="name">the name of the user.</param>
        /// <param name="password">the password.</param>
        public delegate User dGetUser(PacketManager pm, string name, string password);
        /// <summary>
        /// Occurs when a user is to be looked up.
        /// </summary>
        public event dGetUser GetUser;
        /// <summary>
        /// called when a query arrives for a packet that does not exist yet, to create it
        /// </summary>
        /// <param name="pm">the packetmanager of the peer.</param>
        /// <param name="type">the type.</param>
        public delegate Packet dCreatePacket(PacketManager pm, byte type);
        /// <summary>
        /// Occurs when a packet is to be created.
        /// </summary>
        public event dCreatePacket CreatePacket;
        /// <summary>
        /// called when a packet is received
        /// </summary>
        /// <param name="pm">the packetmanager of the peer.</param>
        /// <param name="p">the packet is received.</param>
        public delegate void dPacketReceived(PacketManager pm, Packet p);
        /// <summary>
        /// Occurs when packet is received.
        /// </summary>
        public event dPacketReceived PacketReceived;
        /// <summary>
        /// called when error 
        /// </summary>
        /// <param name="pm">the packetmanager of the peer.</param>
        /// <param name="error">the error as string.</param>
        public delegate void dError(PacketManager pm, string error);
        /// <summary>
        /// Occurs when error occurs.
        /// </summary>
        public event dError Error;
        /// <summary>
        /// called when packets download changed 
        /// </summary>
        /// <param name="pm">the packetmanager of the peer.</param>
        /// <param name="value">new value.</param>
        /// <param name="total">total  value.</param>
        public delegate void dSpeedDownloadChanged(PacketManager pm, int value, int total);
        /// <summary>
        /// Occurs when packets download changed.
        /// </summary>
        public event dSpeedDownloadChanged SpeedDownloadChanged;
        /// <summary>
        /// called when packets upload changed 
        /// </summary>
        /// <param name="pm">the packetmanager of the peer.</param>
        /// <param name="value">new value.</param>
        /// <param name="total">total  value.</param>
        public delegate void dSpeedUploadChanged(PacketManager pm, int value, int total);
        /// <summary>
        /// Occurs when packets upload changed.
        /// </summary>
        public event dSpeedUploadChanged SpeedUploadChanged;


        #endregion 
        #region methods
        /// <summary>
        /// Connects to the specified host.
        /// </summary>
        /// <param name="host">The host.</param>
        /// <param name="port">The port.</param>
        /// <param name="user">The user.</param>
        /// <returns>the packetmanager.</returns>
        public PacketManager Connect(string host, int port, User user) 
        {
            PacketManager pm = new PacketManager();
            configurepacketmanager(pm);
            // The peer is only kept when Connect succeeds; on failure null is returned and the
            // caller gets no manager.
            if (pm.Connect(host, port, user))
                return pm;
            //the connection failed, so stop listening for its disconnect
            pm.Disconnected -= pm_Disconnected;
            return null;

        }

        /// <summary>
        /// Configurepacketmanager.
        /// </summary>
        /// <param name="pm">the packetmanager.</param>
        private void configurepacketmanager(PacketManager pm)
        {
            // Every peer, opened or accepted, gets the same handlers, so its events reach the
            // collection's own events in one place.
            pm.Connected += pm_Connected;
            pm.Disconnected += pm_Disconnected;
            pm.GetUser += pm_GetUser;
            pm.CreatePacket += pm_CreatePacket;
            pm.PacketReceived += pm_PacketReceived;
            pm.Error += pm_Error;
            pm.SpeedDownloadChanged += pm_SpeedDownloadChanged;
            pm.SpeedUploadChanged += pm_SpeedUploadChanged;
        }
        /// <summary>
        /// Handles the Connected event of the pm control.
        /// </summary>
        /// <param name="pm">The packetmanager.</param>
        private void pm_Connected(PacketManager pm)
        {
            //add
            string name = pm.info.name ;
            int i =1 ;
            // The name check and the Add are made under one lock, so two peers connecting at once
            // cannot both pick the same free name.
            lock (slpacketmanagers)
            {
                // A second peer with the same name gets " (2)", then " (3)" and so on, so every
                // key in the list stays unique and Add below never throws for a duplicate.
                while (slpacketmanagers.ContainsKey(name))
                {
                    i++;
                    name = pm.info.name + " (" + i + ")";
                }
                // The chosen name is written back to the peer, because Disconnected later removes
                // it by this name; a peer renamed after this point would not be removed.
                pm.info.name = name;
                slpacketmanagers.Add(pm.info.name, pm);
            }
            // The outer event is raised outside the lock, so a handler that calls GetPacketManager
            // or GetPacketManagers does not run while the list is locked.
            if (Connected != null)
                Connected(pm);
        }
        /// <summary>
        /// Handles the Disconnected event of the pm  control.
        /// </summary>
        /// <param name="pm">The packetmanager.</param>
        void pm_Disconnected(PacketManager pm)
        {
            lock (slpacketmanagers)
            {
                // Removing a name that is not in the list does nothing, so a peer that never
                // reached Connected can still disconnect quietly.
                slpacketmanagers.Remove(pm.info.name);
            }
            if (Disconnected != null)
                Disconnected(pm);
        }
        /// <summary>
        /// Handles the GetUser event of the pm control.
        /// </summary>
        /// <param name="pm">The packetmanager.</param>
        /// <param name="name">The user name.</param>
        /// <param name="password">The user passwd.</param>
        /// <returns>a user if one is found.</returns>
        private User pm_GetUser(PacketManager pm, string name, string password)
        {
            // With no GetUser handler attached no user is found, and null is returned.
            if (GetUser != null)
                return GetUser(pm, name, password);
            return null;
        }
        /// <summary>
        /// Handles the CreatePacket event of the pm control.
        /// </summary>
        /// <param name="pm">The packetmanager.</param>
        /// <param name="type">The type.</param>
        /// <returns>the created packet.</returns>
        private Packet pm_CreatePacket(PacketManager pm, byte type)
        {
            // With no CreatePacket handler attached null is returned for every type.
            if (CreatePacket != null)
                return CreatePacket(pm, type);
            return null;
        }
        /// <summary>
        /// Handles the PacketReceived event of the pm control.
        /// </summary>
        /// <param name="pm">The packetmanager.</param>
        /// <param name="p">The packet.</param>
        private void pm_PacketReceived(PacketManager pm, Packet p)
        {
            if (PacketReceived != null)
                PacketReceived(pm, p);
        }
        /// <summary>
        /// Handles the Error event of the pm control.
        /// </summary>
        /// <param name="pm">The packetmanager.</param>
        /// <param name="error">The error as string.</param>
        private void pm_Error(PacketManager pm, string error)
        {
            if (Error != null)
                Error(pm, error);
        }
        /// <summary>
        /// Handles the SpeedDownloadChanged event of the pm control.
        /// </summary>
        /// <param name="pm">The packetmanager.</param>
        /// <param name="value">The new value.</param>
        private void pm_SpeedDownloadChanged(PacketManager pm, int value)
        {
            // The total is rebuilt from every listed peer's current speed, not added to the old
            // total, so a peer that has left stops counting at once.
            int total = 0;
            lock (slpacketmanagers)
                for (int i = 0; i < slpacketmanagers.Values.Count; i++)
                    total += slpacketmanagers.Values[i].info.speeddownload;
            // Peers not yet in the list, because Connected has not been raised for them, are not
            // part of the total.
            info.totalspeeddownload = total;
            if (SpeedDownloadChanged != null)
                SpeedDownloadChanged(pm, value, total);
        }
        /// <summary>
        /// Handles the SpeedUploadChanged event of the pm control.
        /// </summary>
        /// <param name="pm">The packetmanager.</param>
        /// <param name="value">The new value.</param>
        private void pm_SpeedUploadChanged(PacketManager pm, int value)
        {
            // Same as the download total: summed again from each listed peer on every change.
            int total = 0;
            lock (slpacketmanagers)
                for(int i = 0;i< slpacketmanagers.Values.Count;i++)
                    total += slpacketmanagers.Values[i].info.speedupload;
            info.totalspeedupload = total;
            if (SpeedUploadChanged != null)
                SpeedUploadChanged(pm, value, total);
        } 
        /// <summary>
        /// Called when [error].
        /// </summary>
        /// <param name="error">The error.</param>
        private void OnError(string error)
        {
            // Errors of the listener itself have no peer, so the handler receives null for pm.
            if (Error != null)
                Error(null, error);
        }
        /// <summary>
        /// Disconnects all.
        /// </summary>
        public void DisconnectAll()
        {
            // A copy of the list is walked, because each Disconnect can remove the peer from the
            // list while the loop runs.
            foreach (PacketManager pm in GetPacketManagers())
                pm.Disconnect();
        }
        /// <summary>
        /// Tcplistener.
        /// </summary>
        TcpListener tcplistener;
        /// <summary>
        /// Starts listening to the specified port.
        /// </summary>
        /// <param name="port">The port to listen on.</param>
        public void StartListening(int port)
        {
            try
            {
                tcplistener = new TcpListener(IPAddress.Any, port);
                tcplistener.Start();
                // The accept loop is asynchronous; StartListening returns at once and each
                // accepted client arrives in cbAcceptTcpClient.
                tcplistener.BeginAcceptTcpClient(new AsyncCallback(this.cbAcceptTcpClient), tcplistener);
                // The port is only recorded when Start and BeginAcceptTcpClient did not throw.
                info.portlistening = port;
            }
            catch (Exception ex)
            {
                OnError(ex.Message);
            }
        }
        /// <summary>
        /// Accepts a connection request from a client.
        /// </summary>
        /// <param name="ar">The asynchronous result.</param>
        private void cbAcceptTcpClient(IAsyncResult ar)
        {
            // The listener comes from the async state rather than the field, so the loop keeps
            // using the listener it was started on.
            TcpListener tcplistener = (TcpListener)ar.AsyncState;
            try
            {
                TcpClient tcpclient = tcplistener.EndAcceptTcpClient(ar);
                // Each accepted client is set up on a worker thread, so the accept loop is not
                // held up by building the PacketManager.
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += bwAcceptTcpClient_DoWork;
                bw.RunWorkerAsync(tcpclient);
                // The next accept is started only after this one ended.
                tcplistener.BeginAcceptTcpClient(new AsyncCallback(this.cbAcceptTcpClient), tcplistener);
            }
            catch (Exception ex)
            {
                // A failed accept is reported and the next one started; after Stop the listener
                // refuses it, and the loop ends quietly.
                try
                {
                    tcplistener.BeginAcceptTcpClient(new AsyncCallback(this.cbAcceptTcpClient), tcplistener);
                    OnError(ex.Message);
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Makes the packetmanager of an accepted client.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs"/> instance containing the event data.</param>
        void bwAcceptTcpClient_DoWork(object sender, DoWorkEventArgs e)
        {
            TcpClient tcpclient = (TcpClient)e.Argument;
            PacketManager pm = new PacketManager(tcpclient);
            configurepacketmanager(pm);
        }

        /// <summary>
        /// Stops listening.
        /// </summary>
        public void StopListening()
        {
            if (tcplistener == null) return;
            try
            {
                // Stopping the listener makes the pending accept end with an exception, which ends
                // the accept loop in cbAcceptTcpClient.
                tcplistener.Stop();
            }
            catch (Exception ex)
            {
                OnError(ex.Message);
            }
        }
        /// <summary>
        /// All packetmanagers.
        /// </summary>
        private SortedList<string, PacketManager> slpacketmanagers = new SortedList<string, PacketManager>();
        /// <summary>
        /// Gets the name of the packetmanager.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        /// if found then returned
        /// </returns>
        public PacketManager GetPacketManager(string name)
        {
            // Lookup by the unique name given in pm_Connected, so a second peer with the same
            // login is found as "name (2)".
            lock (slpacketmanagers)
                if (!slpacketmanagers.ContainsKey(name)) return null;
                else return slpacketmanagers[name];
        }
        /// <summary>
        /// Gets the packet managers.
        /// </summary>
        /// <returns>a packetmanager list.</returns>
        public PacketManager[] GetPacketManagers()
        {
            PacketManager[] res ;
            lock (slpacketmanagers)
                res= slpacketmanagers.Values.ToArray<PacketManager>();
            return res;
        }

        #endregion 
    }
}
