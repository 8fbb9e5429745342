/*
 * Exception type that DollsDataReader throws with a resource message when the game process or the
 * doll block cannot be found.
 */
using System;

namespace DollmasJuvenileResearch.Exceptions
{
    [Serializable]
    class DollmasJuvenileResearchException : Exception
    {
        public DollmasJuvenileResearchException() : base()
        {
        }

        public DollmasJuvenileResearchException(string message) : base(message)
        {
        }

        public DollmasJuvenileResearchException(string message, Exception innerException) : base(message,innerException)
        {
        }

        /// <summary>
        /// Lets a serialized instance be rebuilt, which the Serializable attribute requires; it
        /// passes straight to the base constructor.
        /// </summary>
        protected DollmasJuvenileResearchException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info,context)
        {
        }
    }
}
