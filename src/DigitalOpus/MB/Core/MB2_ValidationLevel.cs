using UnityEngine;
using DigitalOpus.MB.Core;
#pragma warning disable 618
#pragma warning disable 649
#pragma warning disable 169

namespace DigitalOpus.MB.Core
{	
	/// <summary>
	/// Controls how thoroughly objects are checked before baking. 
	/// </summary>
	public enum MB2_ValidationLevel
	{
        /// <summary>
        /// Perform no checks when combining objects.
        /// </summary>
        none,

        /// <summary>
        /// Perform quick checks that are not too expensive.
        /// </summary>
        quick,	

		/// <summary>
        /// Perform thorough checks.
        /// </summary>
        robust					
	}
}
