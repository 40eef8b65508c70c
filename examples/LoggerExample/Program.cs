// Configures log4net with NordalixLog4NetLoggerAdapter as its appender and logs under two categories.
// Usage: mono LoggerExample.exe [log folder]
using System;
using System.Reflection;
using log4net;
using log4net.Config;
using Nordalix.Logger;

namespace LoggerExample
{
	static class Program
	{
		static void Main(string[] args)
		{
			var adapter = new NordalixLog4NetLoggerAdapter { Component = "LoggerExample" };
			if (args.Length > 0)
				adapter.Factory.Init(null, args[0], "example");
			// A category exists for the factory once a logger has been created for it.
			adapter.Factory.CreateLogger("Orders", adapter.Component);
			adapter.Factory.CreateLogger("Billing", adapter.Component);
			adapter.ActivateOptions();
			BasicConfigurator.Configure(LogManager.GetRepository(Assembly.GetEntryAssembly()), adapter);

			var orders = LogManager.GetLogger("Orders");
			var billing = LogManager.GetLogger("Billing");
			orders.Info("Order 1001 received");
			orders.Warn("Order 1001 has no delivery date");
			billing.Error("Invoice 77 could not be sent");
			billing.Info("Invoice 78 sent");
			Console.WriteLine("Entries written to " + LoggerFactoryClass.LogFile);
		}
	}
}
