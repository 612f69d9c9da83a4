/*
 * Declares a class that holds no state and has an empty constructor.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class EmptyClass
	{
		public EmptyClass ()
		{
		}
	}
}
