using System;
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
            Assert.Equal(new[] { first, second }, cluster.PrinterList);
            Assert.Throws<ArgumentException>(() => cluster.AddPrinterToCluster(first));
            Assert.Throws<ArgumentNullException>(() => cluster.AddPrinterToCluster(null));

            cluster.RemovePrinterFromCluster(first);
            Assert.Equal(new[] { second }, cluster.PrinterList);
            Assert.Throws<ArgumentException>(() => cluster.RemovePrinterFromCluster(first));

            cluster.RemovePrinterFromCluster(2);
            Assert.Empty(cluster.PrinterList);
            Assert.Throws<ArgumentException>(() => cluster.RemovePrinterFromCluster(2));
        }
    }
}
