using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using OCL_Logging;

namespace RapidRedact
{
	/// <summary>
	/// Base of the objects a process serves to the other product processes over .NET Remoting IPC.
	/// </summary>
	public abstract class IpcProxy : MarshalByRefObject
	{
		/// <summary>
		/// Opens an IPC server channel on the port and serves one shared instance of the type under
		/// the service name, so every client call reaches the same object.
		/// </summary>
		protected static void RegisterSingletonServer(Type type, string portName, string serviceName)
		{
			ChannelServices.RegisterChannel(new IpcServerChannel(portName, portName), false);
			RemotingConfiguration.RegisterWellKnownServiceType(type, serviceName, WellKnownObjectMode.Singleton);
			Log.Verbose(string.Format("Registered IPC server ipc://{0}/{1} for {2}", portName, serviceName, type.FullName), 1);
		}

		/// <summary>
		/// The served instance lives as long as its process, not only for the default lease.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
}
