using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using De.Lantavo.Common;

namespace De.GarviTro
{
    /// <summary>
    /// Represents the cluster to be used for Job Management
    /// </summary>
    /// <seealso cref="De.Lantavo.Common.ILantavoTarget" />
    [DataContract(IsReference = true)]
    public class LantavoCluster : ILantavoTarget
    {
        /// <summary>
        /// IsReference keeps shared printer references and cycles intact across serialization.
        /// DisplayName, Description, IsPaused and IsInConfiguration have private setters that this
        /// class never calls, so only deserialization assigns them.
        /// </summary>
        private List<LantavoInstalledPrinter> _linkedPrinters = new List<LantavoInstalledPrinter>();

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LantavoCluster"/> class.
        /// </summary>
        public LantavoCluster()
        {
        }

        /// <summary>
        /// Creates the printer list before a deserialization fills it, since the serializer runs no constructor.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // PrinterList has no setter, so the serializer adds the printers to the list its
            // getter returns; without this line that list would be null.
            _linkedPrinters = new List<LantavoInstalledPrinter>();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets AllowJobSplit.
        /// </summary>
        /// <value>The boolean value determining whether jobs may be split or not.</value>
        [DataMember]
        public bool AllowJobSplit { get; set; }

        /// <summary>
        /// Gets or sets the boolean value telling whether to allow monochrome jobs on color printers or not.
        /// </summary>
        /// <value>True if monochrome jobs can be processed on color printers, False otherwise.</value>
        [DataMember]
        public bool AllowMonochromeOnColorPrinter { get; set; }

        /// <summary>
        /// Gets or sets the boolean value determining whether jobs should be queued to wait until a better printer is
        /// available or they should be put to another queue.
        /// </summary>
        /// <value>
        /// True if jobs should be queued to wait until a better printer is available or False if they should be put to
        /// another queue.
        /// </value>
        [DataMember]
        public bool WaitForBestFittingPrinter { get; set; }

        /// <summary>
        /// Gets printers List pertaining to this cluster.
        /// </summary>
        /// <value>The list of <see cref="LantavoInstalledPrinter"/>s pertaining to this cluster.</value>
        [DataMember]
        public ICollection<LantavoInstalledPrinter> PrinterList
        {
            // Returns the live list, and items added through it skip the duplicate check in
            // AddPrinterToCluster.
            get { return _linkedPrinters; }
        }

        /// <summary>
        /// Gets or sets the Id of this instance.
        /// </summary>
        /// <value>The Id.</value>
        [DataMember]
        public long Id { get; set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember]
        public string DisplayName { get; private set; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        [DataMember]
        public string Description { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether this cluster is available.
        /// </summary>
        /// <value>True if the cluster is available, False otherwise.</value>
        [DataMember]
        public bool IsAvailable { get; set; }

        /// <summary>
        /// Gets a value indicating whether this cluster is paused.
        /// </summary>
        /// <value>True if the cluster is paused, False otherwise.</value>
        [DataMember]
        public bool IsPaused { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this cluster is being configured.
        /// </summary>
        /// <value>True if the cluster is being configured, False otherwise.</value>
        [DataMember]
        public bool IsInConfiguration { get; private set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Adds the printer to cluster.
        /// </summary>
        /// <param name="printer">The printer.</param>
        /// <exception cref="ArgumentNullException">No null printers allowed</exception>
        public void AddPrinterToCluster(LantavoInstalledPrinter printer)
        {
            if (printer == null)
            {
                throw new ArgumentNullException(LantavoNewToolsPortable.GetMemberName(() => printer));
            }

            // Duplicates are detected with the printer's Equals, not by Id.
            if (_linkedPrinters.Contains(printer))
            {
                throw new ArgumentException(LantavoNewToolsPortable.ExceptionFormat("The printer with the Id \"{0}\" is already in the list", printer.Id));
            }

            _linkedPrinters.Add(printer);
        }

        /// <summary>
        /// Removes the printer from cluster.
        /// </summary>
        /// <param name="printer">The printer.</param>
        /// <exception cref="ArgumentNullException">No null printers allowed</exception>
        /// <exception cref="ArgumentException"></exception>
        public void RemovePrinterFromCluster(LantavoInstalledPrinter printer)
        {
            if (printer == null)
            {
                throw new ArgumentNullException(LantavoNewToolsPortable.GetMemberName(() => printer));
            }

            // Removing a printer that is not in the list throws instead of being ignored.
            if (_linkedPrinters.Contains(printer))
            {
                _linkedPrinters.Remove(printer);
            }
            else
            {
                throw new ArgumentException(LantavoNewToolsPortable.ExceptionFormat("The printer with the Id \"{0}\" is not part of this cluster", printer.Id));
            }
        }

        /// <summary>
        /// Removes the printer from cluster.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <exception cref="ArgumentException"></exception>
        public void RemovePrinterFromCluster(long id)
        {
            // Matching is by Id. Single throws InvalidOperationException when two printers share
            // an Id, which the Equals-based check in AddPrinterToCluster does not prevent.
            if (_linkedPrinters.Any(x => x.Id == id))
            {
                _linkedPrinters.Remove(_linkedPrinters.Single(x => x.Id == id));
            }
            else
            {
                throw new ArgumentException(LantavoNewToolsPortable.ExceptionFormat("The printer with the Id \"{0}\" is not part of this cluster", id));
            }
        }
        #endregion
    }
}
