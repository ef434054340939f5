using System.Runtime.Serialization;
using De.Lantavo.Common;

namespace De.GarviTro
{
    /// <summary>
    /// Represents the queue to be used for Job Management
    /// </summary>
    /// <seealso cref="De.Lantavo.Common.ILantavoTarget" />
    [DataContract(IsReference = true)]
    public class LantavoQueue : ILantavoTarget
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LantavoQueue"/> class.
        /// </summary>
        public LantavoQueue()
        {
        }

        /// <summary>
        /// Gets or sets printer that is linked to this queue.
        /// </summary>
        /// <value>The linked printer.</value>
        [DataMember]
        public LantavoInstalledPrinter Printer { get; set; }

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
        /// Gets or sets a value indicating whether this queue is available.
        /// </summary>
        /// <value>True if the queue is available, False otherwise.</value>
        [DataMember]
        public bool IsAvailable { get; set; }

        /// <summary>
        /// Gets a value indicating whether this queue is paused.
        /// </summary>
        /// <value>True if the queue is paused, False otherwise.</value>
        [DataMember]
        public bool IsPaused { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this queue is being configured.
        /// </summary>
        /// <value>True if the queue is being configured, False otherwise.</value>
        [DataMember]
        public bool IsInConfiguration { get; private set; }
    }
}
