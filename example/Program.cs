/*
 * Walks one printer through the module manager in order: read its info from the XML file with the
 * stub module, turn that into an installed printer, register it with three console handlers, fetch
 * its media manager and bidi, connect and round-trip a state object, add it to a cluster, then
 * unregister it and clean up the info readers. Each step prints one line, so the output shows how
 * far the run got. Any exception stops the run and ends it with exit code 1.
 */
using System;
using De.Lantavo.Common;
using De.Lantavo.Common.Model;
using De.GarviTro.Bidi;

namespace De.GarviTro.Example
{
    /// <summary>
    /// Reads a printer XML and takes the printer through the module manager, printing each step's result.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Runs the example on the printer XML file named by the first argument.
        /// </summary>
        /// <param name="args">The path of the printer XML file.</param>
        /// <returns>0 on success, 1 on an exception.</returns>
        public static int Main(string[] args)
        {
            try
            {
                GarviTroModuleManager manager = GarviTroModuleManager.Instance;
                // With no argument, args[0] throws IndexOutOfRangeException, which the catch below
                // turns into exit code 1.
                GarviTroInfo info = manager.ReadPrinterInfo("GarviTroStubModule", args[0]);
                Console.WriteLine("ReadPrinterInfo: {0} module(s)", info.Modules.Count);

                LantavoInstalledPrinter printer = info.ToInstalledPrinter();
                // The GetPrinterBidi lookups below pass this same number, 1.
                printer.Id = 1;
                Console.WriteLine("ToInstalledPrinter: {0}, media group {1}", printer.DisplayName, printer.Template.MediaGroupId);

                manager.RegisterPrinter(
                    printer,
                    (sender, e) => Console.WriteLine("BidiChanged handler: {0}", e.GetType().Name),
                    (sender, e) => Console.WriteLine("BidiFaulted handler: {0}", e.GetType().Name),
                    (sender, e) => Console.WriteLine("PrinterIsOffline handler: IsOffline = {0}", e.IsOffline));
                Console.WriteLine("RegisterPrinter: done");

                IGarviTroMediaManager mediaManager = manager.GetPrinterMediaManager(printer.Template.MediaGroupId);
                Console.WriteLine("GetPrinterMediaManager: {0}", mediaManager.GetType().FullName);
                IGarviTroBidi bidi = manager.GetPrinterBidi(1);
                Console.WriteLine("GetPrinterBidi: {0}", bidi.GetType().FullName);

                ILantavoBidiHandle handle = bidi.Connect(printer);
                Console.WriteLine("Connect: {0}", handle.GetType().Name);
                var state = new GarviTroStateInfo();
                bidi.PropagatePrinterStateInfo(handle, state);
                // Prints True only if the getter returns the very object just propagated, not
                // another instance.
                Console.WriteLine("GetPrinterStateInfo: the propagated state = {0}", ReferenceEquals(bidi.GetPrinterStateInfo(handle), state));
                bidi.Close(handle);

                var cluster = new LantavoCluster();
                cluster.AddPrinterToCluster(printer);
                Console.WriteLine("LantavoCluster: {0} printer(s)", cluster.PrinterList.Count);

                manager.UnregisterPrinter(printer);
                // Prints whether the lookup by 1 still finds a bidi once the printer is
                // unregistered.
                Console.WriteLine("UnregisterPrinter: GetPrinterBidi(1) is null = {0}", manager.GetPrinterBidi(1) == null);
                manager.CleanupPrinterInfoReaders();
                Console.WriteLine("CleanupPrinterInfoReaders: done");
                return 0;
            }
            catch (Exception ex)
            {
                // Only the exception's full type name and message are printed, with no stack
                // trace.
                Console.WriteLine("{0}: {1}", ex.GetType().FullName, ex.Message);
                return 1;
            }
        }
    }
}
