/*
 * Accepts TCP connections on a port on all local addresses and serves each on its own
 * BackgroundWorker. StartListening starts an asynchronous accept whose callback hands the client
 * to a worker and then starts the next accept, so connections keep being taken without blocking.
 * The worker asks the CreateWebOperation subscriber for a WebOperation and runs its MakeResponse;
 * failures reach the Error event as text.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.ComponentModel;

namespace WebServer
{
	public class WebServer
	{
		public delegate WebOperation dCreateWebOperation(TcpClient tc);
		public delegate void dError(string st);

		TcpListener tcplistener;
		public event dCreateWebOperation CreateWebOperation;
		public event dError Error;

		public WebServer()
		{
		}//WebServer

		public void StartListening(int port)
		{
			try
			{
				tcplistener = new TcpListener(IPAddress.Any, port);
				tcplistener.Start();
				tcplistener.BeginAcceptTcpClient(cbAcceptTcpClient, tcplistener);
			}
			catch (Exception x)
			{
				OnError(x.Message);
			}
		}//StartListening

		private void cbAcceptTcpClient(IAsyncResult ar)
		{
			TcpListener tl = (TcpListener)ar.AsyncState;

			try
			{
				TcpClient tc = tl.EndAcceptTcpClient(ar);
				BackgroundWorker bwAcceptTcpClient = new BackgroundWorker();
				bwAcceptTcpClient.DoWork += new DoWorkEventHandler(bwAcceptTcpClient_DoWork);
				bwAcceptTcpClient.RunWorkerAsync(tc);
				tl.BeginAcceptTcpClient(cbAcceptTcpClient, tl);
			}
			catch (Exception x)
			{
				OnError(x.Message);
				// a failed accept does not end the loop; a stopped listener refuses the next one
				try
				{
					tl.BeginAcceptTcpClient(cbAcceptTcpClient, tl);
				}
				catch
				{
				}
			}
		}//cbAcceptTcpClient

		private void bwAcceptTcpClient_DoWork(object sender, DoWorkEventArgs e)
		{
			TcpClient tc = (TcpClient)e.Argument;
			try
			{
				// With no subscriber the client is left as it is.
				if (CreateWebOperation != null)
				{
					WebOperation wo = CreateWebOperation(tc);
					wo.MakeResponse();
				}
			}
			catch (Exception x)
			{
				OnError(x.Message);
				// The client is closed here only when handling throws.
				tc.Close();
			}
		}//bwAcceptTcpClient_DoWork

		public void StopListening()
		{
			if (tcplistener == null)
			{
				return;
			}
			try
			{
				// Stopping makes the pending accept fail, which the callback reports through
				// Error.
				tcplistener.Stop();
			}
			catch (Exception x)
			{
				OnError(x.Message);
			}
		}//StopListening

		private void OnError(string st)
		{
			if (Error != null)
      {
        Error("Error\t" + st);
      }
		}//OnError
	}//WebServer
}
