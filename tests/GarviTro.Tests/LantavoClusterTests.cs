/*
 * Checks the cluster's printer list through adding and removing, both by instance and by id. It
 * covers the exceptions thrown for duplicate, null and absent printers, and a data contract round
 * trip after which the copy still accepts removal.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using De.Lantavo.Common;
using Xunit;

namespace De.GarviTro.Tests
{
    /// <summary>
    /// Tests of <see cref="LantavoCluster"/>.
    /// </summary>
    public class LantavoClusterTests
    {
        /// <summary>
        /// The cluster's printer list follows adding and removing, and wrong calls throw.
        /// </summary>
        [Fact]
        public void AddAndRemovePrinters()
        {
            var cluster = new LantavoCluster();
            var first = new LantavoInstalledPrinter { Id = 1 };
            var second = new LantavoInstalledPrinter { Id = 2 };

            cluster.AddPrinterToCluster(first);
            cluster.AddPrinterToCluster(second);
            // The list keeps the order in which the printers were added.
            Assert.Equal(new[] { first, second }, cluster.PrinterList);
            // Adding a printer that is already present throws ArgumentException, while null throws
            // ArgumentNullException.
            Assert.Throws<ArgumentException>(() => cluster.AddPrinterToCluster(first));
            Assert.Throws<ArgumentNullException>(() => cluster.AddPrinterToCluster(null));

            cluster.RemovePrinterFromCluster(first);
            Assert.Equal(new[] { second }, cluster.PrinterList);
            // Removing a printer that has already been removed throws ArgumentException.
            Assert.Throws<ArgumentException>(() => cluster.RemovePrinterFromCluster(first));

            // Removal by id finds the printer whose Id is 2.
            cluster.RemovePrinterFromCluster(2);
            Assert.Empty(cluster.PrinterList);
            Assert.Throws<ArgumentException>(() => cluster.RemovePrinterFromCluster(2));
        }

        /// <summary>
        /// A cluster read back through its data contract keeps its printers and still takes changes.
        /// </summary>
        [Fact]
        public void DeserializedClusterKeepsItsPrinters()
        {
            var cluster = new LantavoCluster();
            cluster.AddPrinterToCluster(new LantavoInstalledPrinter { Id = 1 });
            var serializer = new DataContractSerializer(typeof(LantavoCluster));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, cluster);
            // Rewinds the stream so that ReadObject starts at the XML just written.
            stream.Position = 0;

            var copy = (LantavoCluster)serializer.ReadObject(stream);

            Assert.Equal(1, Assert.Single(copy.PrinterList).Id);
            // Removal by id must still work on the copy, even though data contract deserialization
            // runs no constructor.
            copy.RemovePrinterFromCluster(1);
            Assert.Empty(copy.PrinterList);
        }
    }
}
