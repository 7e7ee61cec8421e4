/*
 * Loads a list of application entries (id, name, bundle) from the JSON key
 * "structure.applications" when the entity starts. Each GetApplication call hands out one of these
 * entries, picked at random.
 */
#region Using

using Telretor.Application.Entities;
using UnityEngine;

#endregion

namespace Telretor.Application
{
	public class ControllerApplications : Entity
	{
        #region Structure

        [System.Serializable]
        public class Structure
        {
            [System.Serializable]
            public class Application
            {
                public string id;
                public string name;
                public string bundle;
            }
            
            public Application[] applications;
        }
        
        #endregion
        
		#region Variables
        
		protected Structure structure;
        
		#endregion

		#region Callbacks

		protected override void OnStart()
		{
		    base.OnStart();
            
		    structure = Json.Get< Structure >( "structure.applications" );
        }

		#endregion
        
		#region Getters

		public virtual Structure.Application GetApplication()
		{
		    // Math.Random gets 0 and the last valid index as its bounds. Calling this before
		    // OnStart has run leaves structure unset.
		    return structure.applications[ Math.Random( 0, structure.applications.Length - 1 ) ];
		}

		#endregion
    }
}
