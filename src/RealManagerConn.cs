using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Dranolix.OpenCIM.DeviceDrivers
{
    class RealManagerConn : IManagerConn
    {
        private TcpListener _listener;

        private IManagerRequest _managerRequest; //object to recieve callback from the request

        private bool _isListenerClosed; 
        //making sure that after Closing the _listener object in OnMessage()
        //wont cause an exception for invalid memory access

        public RealManagerConn(IManagerRequest managerRequest)
        {
            _managerRequest = managerRequest;

            _listener = null;

            _isListenerClosed = true; 
        }



        /// <summary>
        /// Handles one connection, then re-arms the accept; each request is read once and the
        /// client closed before the next accept starts.
        /// </summary>
        private void DoAcceptTCPListenerCallback(IAsyncResult ar)
        {
            // Process the connection here. (Add the client to a
            // server table, read data, etc.)

            // CloseConnection may null the field at any moment, so the listener is locked
            // through a copy.
            TcpListener listener = _listener;
            if (listener!=null && !_isListenerClosed)
            {
                try
                {

                    // Shares the lock with CloseConnection so the listener cannot be stopped
                    // midway through a read.
                    lock (listener)
                    {
                        TcpClient client = listener.EndAcceptTcpClient(ar);

                        try
                        {
                            byte[] bytes = new byte[client.ReceiveBufferSize];

                            // Get a stream object for reading and writing
                            NetworkStream stream = client.GetStream();

                            // Receive the TcpServer.response.
                            // Buffer to store the response bytes.

                            // The manager closes its connection after one message, so reading goes
                            // on until then and a request split across packets arrives whole.
                            string TCPmessage = String.Empty;
                            int i;
                            while ((i = stream.Read(bytes, 0, bytes.Length)) > 0)
                                TCPmessage += Encoding.ASCII.GetString(bytes, 0, i);

                            // Runs on a thread-pool thread, not the UI thread.
                            _managerRequest.OnManagerMessage(TCPmessage);
                            // On the calling class implement OnMessage method to be called after each new message is received.
                        }
                        catch (System.IO.IOException)
                        {
                            // The client reset or aborted its connection: there is no request to handle.
                        }
                        finally
                        {
                            // Close TcpClient & stream
                            client.Close();
                        }
                    }

                    // Pause between handling one request and accepting the next.
                    System.Threading.Thread.Sleep(50); //give the driver some time before activating BeginAcceptTcpClient again

                    // CloseConnection may have stopped the listener during the pause, so it is
                    // checked again, under the lock, before re-arming.
                    lock (listener)
                    {
                        if (_listener != null)
                        {
                            //after recieving a message, wait for new connections
                            _isListenerClosed = false;
                            _listener.BeginAcceptTcpClient(new AsyncCallback(DoAcceptTCPListenerCallback), _listener);
                        }
                    }
                }
                catch (NullReferenceException ex)
                {
                    // Exceptions after CloseConnection has nulled the listener are swallowed as a
                    // normal shutdown; otherwise they are wrapped and rethrown.
                    if (_listener != null)
                        throw new Exception("Exception on receive information from TCP " + ex.Message, ex);
                }
                catch (ObjectDisposedException ex)
                {
                    if (_listener != null)
                        throw new Exception("Exception on receive information from TCP " + ex.Message, ex);
                }
            }

        }

        public bool OpenConnection(ManagerDataConnection dataConnection)
        {


            // Start listening for client requests.
            IPAddress localIP = IPAddress.Parse(dataConnection.localIP);
            // Parse throws on a malformed address, so the check below always passes and false is
            // never returned.
            _listener = new TcpListener(localIP, dataConnection.localPort);

            if (_listener!=null)
            {
                lock (_listener)
                {
                    _listener.Start();

                    //setting up a while separable thread for listening to messages from the manager and activate the OnMessage method
                    //(the accept tcp client thread)
                    this._isListenerClosed = false;
                    
                    // Accepting is asynchronous; each later accept is started from the callback.
                    _listener.BeginAcceptTcpClient(
                            new AsyncCallback(DoAcceptTCPListenerCallback), _listener);
                }
                
                return true;
            }

            return false;
        }

        public bool CloseConnection()
        {
            if (_listener != null)
            {
                lock (_listener)
                {
                    // Stop makes a pending accept's callback run, and the flag plus null make that
                    // callback skip work.
                    _listener.Stop();
                    this._isListenerClosed = true;
                    _listener = null;
                }

                // Gives an in-flight callback time to finish before returning.
                System.Threading.Thread.Sleep(1000);
            }
            
            return true;
        }

        public bool SendResultToManager(string managerMessage, ManagerDataConnection managerconnection)
        {
            // Send the data, and return TRUE\FALSE value (for now, keep return TRUE)
            SendTCPMessage(managerMessage, managerconnection);

            // Always true; a failed send throws from SendTCPMessage instead.
            return true;
        }

        /// <summary>
        /// Opens a new connection per message and closes it after writing.
        /// </summary>
        private void SendTCPMessage(string message, ManagerDataConnection managerconnection)
        {
            // Send a messege to the Manager
            // Disposed also when the write fails.
            using (TcpClient client = new TcpClient(managerconnection.managerIP, managerconnection.managerPort))
            {
                NetworkStream stream = client.GetStream();

                // Translate the passed message into ASCII and store it as a Byte array.
                Byte[] data = System.Text.Encoding.ASCII.GetBytes(message);

                stream.Write(data, 0, data.Length);
                stream.Flush();
            }
        }
    }
}
