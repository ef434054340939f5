/*
 * Runs the module manager against the GarviTroStubModule assembly, which the tests expect in the
 * run's base directory. The tests read a printer XML written to a temp file, copy an info into an
 * installed printer, load and unload modules per printer, route bidi events to caller handlers,
 * and register a module's types so the data contract serializer accepts them. Printer builds
 * installed printers whose template BidiPath is the folder to load from, and WriteXml fills the
 * template placeholder of PrinterXml. Several tests read and change the static type cache, so a
 * result can depend on what an earlier test left registered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using De.Lantavo.Common;
using De.Lantavo.Common.Model;
using De.Lantavo.Exceptions;
using De.GarviTro.Bidi;
using De.GarviTro.Media;
using Xunit;

namespace De.GarviTro.Tests
{
    /// <summary>
    /// Tests of <see cref="GarviTroModuleManager"/> with the stand-in module stubs/GarviTroStubModule. They touch the
    /// static <see cref="GarviTroSpecificTypesCache"/>, so they stay in this one class.
    /// </summary>
    public class GarviTroModuleManagerTests
    {
        /// <summary>
        /// Data contract XML for a GarviTroInfo. The {0} sits inside the Template start tag, so
        /// WriteXml can add an i:type attribute there; an empty argument leaves a plain
        /// GarviTroTemplate. The root namespace must match the Model CLR namespace, or the
        /// serializer does not accept the root element.
        /// </summary>
        private const string PrinterXml =
            "<GarviTroInfo xmlns='http://schemas.datacontract.org/2004/07/De.Lantavo.Common.Model' " +
            "xmlns:i='http://www.w3.org/2001/XMLSchema-instance'><Modules><LantavoModule><Type>Media</Type>" +
            "<Value>GarviTroStubModule</Value></LantavoModule></Modules><PrinterDescription><DisplayName>Test printer" +
            "</DisplayName></PrinterDescription><Template{0}><BidiPath></BidiPath><MediaGroupId>7</MediaGroupId>" +
            "</Template></GarviTroInfo>";

        /// <summary>
        /// When inserted at {0}, this types the template as GarviTroStubTemplate in the
        /// De.GarviTro.Media contract namespace, which the serializer resolves only when that type
        /// is among its known types.
        /// </summary>
        private const string StubTemplateType =
            " i:type='a:GarviTroStubTemplate' xmlns:a='http://schemas.datacontract.org/2004/07/De.GarviTro.Media'";

        /// <summary>
        /// Used as the bidi path wherever modules must load, while Path.GetTempPath() serves as a
        /// folder without them.
        /// </summary>
        private static readonly string ModuleFolder = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// ReadPrinterInfo reads a printer XML and wraps or refuses wrong file names.
        /// </summary>
        [Fact]
        public void ReadPrinterInfo()
        {
            var manager = new GarviTroModuleManager();

            // An empty template type gives XML with a base GarviTroTemplate, which reads without
            // any registered types.
            GarviTroInfo info = manager.ReadPrinterInfo("GarviTroStubModule", WriteXml(string.Empty));

            Assert.Equal("Test printer", info.PrinterDescription.DisplayName);
            Assert.Equal(7, info.Template.MediaGroupId);
            Assert.Equal(LantavoModuleType.Media, Assert.Single(info.Modules).Type);
            // A nonexistent file comes out as LantavoPathException, as this assert requires.
            Assert.Throws<LantavoPathException>(() => manager.ReadPrinterInfo("GarviTroStubModule", Path.Combine(ModuleFolder, "missing.xml")));
            // An empty module name and an empty file name are each refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => manager.ReadPrinterInfo(string.Empty, "printer.xml"));
            Assert.Throws<ArgumentException>(() => manager.ReadPrinterInfo("GarviTroStubModule", string.Empty));
        }

        /// <summary>
        /// ToInstalledPrinter copies the info deeply and takes the display name from the description.
        /// </summary>
        [Fact]
        public void ToInstalledPrinterCopiesTheInfo()
        {
            // Printer gives a media entry at index 0 and a bidi entry at index 1, and the
            // Modules[1] check below relies on that order.
            GarviTroInfo info = Printer(1, ModuleFolder, "GarviTroStubModule", "GarviTroStubModule");
            info.PrinterDescription = new GarviTroDescription { DisplayName = "Copied printer" };

            LantavoInstalledPrinter copy = info.ToInstalledPrinter();

            // Each NotSame shows that the list, the template and the description are new objects,
            // not references shared with the source.
            Assert.NotSame(info.Modules, copy.Modules);
            Assert.Equal(LantavoModuleType.Bidi, copy.Modules[1].Type);
            Assert.NotSame(info.Template, copy.Template);
            Assert.Equal(info.Template.BidiPath, copy.Template.BidiPath);
            Assert.NotSame(info.PrinterDescription, copy.PrinterDescription);
            // The copy's DisplayName comes from PrinterDescription, which was set just above.
            Assert.Equal("Copied printer", copy.DisplayName);
        }

        /// <summary>
        /// RegisterPrinter loads media and bidi for an installed printer, only media for a plain info, nothing where
        /// no DLL lies, and both where media and bidi stand at two paths. A printer registered again stays registered.
        /// </summary>
        [Fact]
        public void RegisterPrinter()
        {
            var manager = new GarviTroModuleManager();
            LantavoInstalledPrinter installed = Printer(1, ModuleFolder, "GarviTroStubModule", "GarviTroStubModule");
            manager.RegisterPrinter(installed);
            // Registering the same printer a second time must not throw, and the printer stays
            // registered.
            manager.RegisterPrinter(installed);
            Assert.IsType<GarviTroSpecificsMedia>(manager.GetPrinterMediaManager(1));
            // The bidi handed out is a LantavoBidiLoaderProxy, not the module's LantavoBidiModule
            // itself.
            Assert.IsType<LantavoBidiLoaderProxy>(manager.GetPrinterBidi(1));

            manager = new GarviTroModuleManager();
            // A plain GarviTroInfo has no Id. The media manager is still found under 2, the value
            // given as MediaGroupId, while no bidi is found even under 0, the default id.
            var plain = new GarviTroInfo { Modules = Printer(2, ModuleFolder, "GarviTroStubModule", "GarviTroStubModule").Modules, Template = new GarviTroTemplate { BidiPath = ModuleFolder, MediaGroupId = 2 } };
            manager.RegisterPrinter(plain);
            Assert.NotNull(manager.GetPrinterMediaManager(2));
            Assert.Null(manager.GetPrinterBidi(0));

            manager = new GarviTroModuleManager();
            // The temp folder holds no module DLL, so registration does not throw but leaves
            // neither a media manager nor a bidi.
            manager.RegisterPrinter(Printer(3, Path.GetTempPath(), "GarviTroStubModule", "GarviTroStubModule"));
            Assert.Null(manager.GetPrinterMediaManager(3));
            Assert.Null(manager.GetPrinterBidi(3));

            manager = new GarviTroModuleManager();
            // Bidi names the module with a .dll extension and media names it without, and both
            // forms must resolve.
            LantavoInstalledPrinter twoPaths = Printer(4, ModuleFolder, "GarviTroStubModule", "GarviTroStubModule.dll");
            manager.RegisterPrinter(twoPaths);
            Assert.NotNull(manager.GetPrinterBidi(4));
            Assert.NotNull(manager.GetPrinterMediaManager(4));
            // Unregistering the only printer that uses the module also takes its template type out
            // of the static cache.
            manager.UnregisterPrinter(twoPaths);
            Assert.DoesNotContain(typeof(GarviTroStubTemplate), GarviTroSpecificTypesCache.KnownTypes);
        }

        /// <summary>
        /// The handlers given to RegisterPrinter receive the module's events through the proxy.
        /// </summary>
        [Fact]
        public void BidiEventsReachTheHandlers()
        {
            var manager = new GarviTroModuleManager();
            var received = new List<string>();
            LantavoInstalledPrinter printer = Printer(5, ModuleFolder, "GarviTroStubModule", "GarviTroStubModule");
            // Each handler appends a tag to received, so the final list shows which events fired
            // and in what order.
            manager.RegisterPrinter(
                printer,
                (sender, e) => received.Add("changed"),
                (sender, e) => received.Add("faulted"),
                (sender, e) => received.Add("offline " + e.IsOffline));
            IGarviTroBidi bidi = manager.GetPrinterBidi(5);
            ILantavoBidiHandle handle = bidi.Connect(printer);
            var state = new GarviTroStateInfo();

            // Propagate raises changed, and Close raises offline with IsOffline true. ResetCounter
            // on the handle that is now closed raises faulted, which gives the expected order.
            bidi.PropagatePrinterStateInfo(handle, state);
            // The module hands back the very state object that was propagated for this handle.
            Assert.Same(state, bidi.GetPrinterStateInfo(handle));
            bidi.Close(handle);
            bidi.ResetCounter(handle, default(LantavoOpenApiCounters));

            Assert.Equal(new[] { "changed", "offline True", "faulted" }, received);
        }

        /// <summary>
        /// A module shared by two printers stays until the second is unregistered, and then takes its types along.
        /// </summary>
        [Fact]
        public void UnregisterPrinterUnloadsTheModuleWithTheLastPrinter()
        {
            var manager = new GarviTroModuleManager();
            LantavoInstalledPrinter first = Printer(6, ModuleFolder, "GarviTroStubModule", "GarviTroStubModule");
            LantavoInstalledPrinter second = Printer(7, ModuleFolder, "GarviTroStubModule", "GarviTroStubModule");
            manager.RegisterPrinter(first);
            manager.RegisterPrinter(second);

            // Both printers share one module, so removing the first keeps the bidi for the second
            // and keeps the module's type in the cache.
            manager.UnregisterPrinter(first);
            Assert.NotNull(manager.GetPrinterBidi(7));
            Assert.Contains(typeof(GarviTroStubTemplate), GarviTroSpecificTypesCache.KnownTypes);

            // Removing the last printer that uses the module drops its bidi and removes its
            // template type from the cache.
            manager.UnregisterPrinter(second);
            Assert.Null(manager.GetPrinterBidi(7));
            Assert.DoesNotContain(typeof(GarviTroStubTemplate), GarviTroSpecificTypesCache.KnownTypes);
        }

        /// <summary>
        /// Registering a module's known types lets ReadPrinterInfo read an XML that uses them.
        /// </summary>
        [Fact]
        public void RegisterKnownTypesForPrinterSpecificModule()
        {
            var manager = new GarviTroModuleManager();
            // Clears the type that earlier tests may have left in the shared static cache, so that
            // the first read fails.
            GarviTroSpecificTypesCache.RemoveTypes(new[] { typeof(GarviTroStubTemplate) });
            string xmlFileName = WriteXml(StubTemplateType);
            // Without the known type, the i:type in the XML cannot be resolved, and ReadObject
            // throws SerializationException.
            Assert.Throws<SerializationException>(() => manager.ReadPrinterInfo("GarviTroStubModule", xmlFileName));

            // Afterwards the cache holds GarviTroStubTemplate, the type that the module's media
            // manager reports.
            manager.RegisterKnownTypesForPrinterSpecificModule("GarviTroStubModule");

            Assert.Contains(typeof(GarviTroStubTemplate), GarviTroSpecificTypesCache.KnownTypes);
            // The same file now reads, with the template deserialized as the derived type.
            Assert.IsType<GarviTroStubTemplate>(manager.ReadPrinterInfo("GarviTroStubModule", xmlFileName).Template);
        }

        /// <summary>
        /// Id and MediaGroupId both take id. The media module sits at index 0 and the bidi module
        /// at index 1, and both are looked for under bidiPath.
        /// </summary>
        private static LantavoInstalledPrinter Printer(long id, string bidiPath, string mediaModule, string bidiModule)
        {
            return new LantavoInstalledPrinter
            {
                Id = id,
                Template = new GarviTroTemplate { BidiPath = bidiPath, MediaGroupId = id },
                PrinterDescription = new GarviTroDescription(),
                Modules = new List<LantavoModule>
                {
                    new LantavoModule { Type = LantavoModuleType.Media, Value = mediaModule },
                    new LantavoModule { Type = LantavoModuleType.Bidi, Value = bidiModule },
                },
            };
        }

        /// <summary>
        /// Writes PrinterXml with templateType at {0} into a fresh temp file and returns its path.
        /// The file is left in place.
        /// </summary>
        private static string WriteXml(string templateType)
        {
            string xmlFileName = Path.GetTempFileName();
            File.WriteAllText(xmlFileName, string.Format(PrinterXml, templateType));
            return xmlFileName;
        }
    }
}
