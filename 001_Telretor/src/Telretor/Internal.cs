/*
 * Declares an empty Platform class with no members.
 */
using UnityEngine;

namespace Telretor
{
	namespace Platform
	{
		public class Internal {}
	}
}
