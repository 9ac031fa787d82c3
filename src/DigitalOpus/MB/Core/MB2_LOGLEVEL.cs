using System.Diagnostics;
using UnityEngine;
using DigitalOpus.MB.Core;
#pragma warning disable 618
#pragma warning disable 649
#pragma warning disable 169

namespace DigitalOpus.MB.Core
{
    /// <summary>
    /// Messaging level. Tells Mesh Baker how much information to Debug.Log() about
    /// what its doing.
    /// </summary>
        public enum MB2_LogLevel
        {            
            /// <summary>
            /// No messages.
            /// </summary>
            none,	
            /// <summary>
            /// Error messages.
            /// </summary>
            error,
            /// <summary>
            /// Warnings.
            /// </summary>
            warn,
            /// <summary>
            /// Informational messages.
            /// </summary>
            info,
            /// <summary>
            /// Debug messages.
            /// </summary>
            debug,
            /// <summary>
            /// All messages.
            /// </summary>
            trace
        }
}
