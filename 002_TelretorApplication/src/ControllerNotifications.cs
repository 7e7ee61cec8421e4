/*
 * Shows at most one of three notification popups at a time. Show first hides whichever
 * notification is current. In the completion callback of that hide, it picks the notification for
 * the requested type, makes it current and shows it. Hide goes straight to its callback when
 * nothing is current or the current one's states.create flag is false.
 */
#region Using

using Telretor.Application.Entities;
using Telretor.Application.Popups;
using UnityEngine;

#endregion

namespace Telretor.Application
{
	public class ControllerNotifications : Entity
	{
        #region Types
        
        public enum Type
        {
            NONE,
            SCORE,
            COLOR,
            MISSION
        }
        
        #endregion
        
		#region Variables
        
		[Header("Notifications Controller references")]
		public Notification score;
		public Notification color;
		public Notification mission;

		protected Notification current;
        
		#endregion
		
		#region Methods

		public virtual void Show( Type type )
		{
            
            Hide
            (
                () =>
                {
                    
                    // NONE matches no case, so current stays the previous notification and that
                    // one is shown again.
                    switch ( type )
		            {
                        case Type.SCORE:
                            current = score;
		                    break;
                        case Type.COLOR:
                            current = color;
                            break;
                        case Type.MISSION:
                            current = mission;
                            break;
                    }
                    
		            current.Show( null );
                    
                }
            );
            
		}
		
		public virtual void Hide( System.Action action )
		{
		    if ( current != null && current.states.create )
		    {
		        current.Hide
                (
                    () =>
                    {
                        // The action runs only after the current notification finishes hiding, so
                        // the next one never appears alongside it.
                        action.Invoke();
                    }
                );
            }
            else
            {
		        action.Invoke();
            }
		}

		#endregion
	}
}
