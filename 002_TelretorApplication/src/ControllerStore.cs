/*
 * Holds the store catalogue loaded from the JSON key "structure.store" and answers queries about
 * it. The catalogue has two groups: balls with five item categories and plates with one. GetTypes
 * exposes them as a three-level array of groups, categories and items, and every query walks that
 * array in full. OnStart resets each item before calling the store screen's OnContent. The getters
 * count items by type, category, state, action and price, find the selected item's index, or pick
 * a random index from a filtered pool.
 */
#region Using

using Telretor.Application.Entities;
using Telretor.Application.Misc;
using UnityEngine;
using System.Collections.Generic;

#endregion

namespace Telretor.Application
{
	public class ControllerStore : Entity
	{
        #region Structure
        
        [System.Serializable]
        public class Structure
        {
            [System.Serializable]
            public class Balls
            {
                public Item[] currency;
                public Item[] social;
                public Item[] flag;
                public Item[] video;
                public Item[] mission;

                public virtual Item[][] GetCategories()
                {
                    // The order of this array, not the field order, sets the order in which walks
                    // visit ball categories. It therefore decides which item GetItemByIndex finds
                    // first when several match.
                    return new Item[][] { social, currency, flag, video, mission };
                }
            }
            
            [System.Serializable]
            public class Plates
            {
                public Item[] currency;

                public virtual Item[][] GetCategories()
                {
                    return new Item[][] { currency };
                }
            }
            
            public Balls balls;
            public Plates plates;

            public virtual Item[][][] GetTypes()
            {
                // Balls are walked before plates in every query.
                return new Item[][][] { balls.GetCategories(), plates.GetCategories() };
            }
        };
        
        #endregion
        
		#region Variables
        
		protected Structure structure;

		#endregion

		#region Callbacks

		protected override void OnStart()
		{
		    base.OnStart();
            
		    structure = Json.Get< Structure >( "structure.store" );
            
		    foreach ( Item[][] type in GetTypes() )
		    {
		        foreach ( Item[] category in type )
		        {
		            foreach ( Item item in category )
		            {
		                item.Reset();
		            }
		        }
		    }
		    
            controller.screens.store.OnContent();
		}
        
		#endregion

		#region Model

		public virtual Item[][][] GetTypes()
		{
		    return structure.GetTypes();
		}
        
		/// <summary>
		/// Returns the first item whose type and index both match, in GetTypes order, or null if
		/// none does.
		/// </summary>
		public virtual Item GetItemByIndex( Item.Type t, int i )
		{
		    foreach ( Item[][] type in GetTypes() )
		    {
		        foreach ( Item[] category in type )
		        {
		            foreach ( Item item in category )
		            {
		                if ( item.type == t && item.index == i ) return item;
		            }
		        }
		    }
		    return null;
        }

		#endregion

		#region Getters

		/// <summary>
		/// Counts items that are both CLOSED and LOCKED and belong to the CURRENCY or MISSION
		/// category; items in other categories are never counted. A type of NONE matches every
		/// type. With currency set, an item also needs the counter's currency to be at least its
		/// price.
		/// </summary>
		public virtual int GetCurrencyItemsCount( Item.Type t, bool currency = false )
		{
            
		    var count = 0;
            
		    foreach ( Item[][] type in GetTypes() )
		    {
		        foreach ( Item[] category in type )
		        {
		            foreach ( Item item in category )
		            {
		                if ( t == Item.Type.NONE || item.type == t )
		                {
		                    if ( item.action != Item.Action.CLOSED ) continue;
		                    if ( item.state != Item.State.LOCKED ) continue;
		                    switch ( item.category )
            		        {
            		            case Item.Category.CURRENCY:
            		                if ( currency )
            		                {
		                                if ( controller.counter.values.currency >= item.price )
		                                {
		                                    count++;
		                                }
            		                }
            		                else
            		                {
		                                count++;
                                    }
            		                break;
                            case Item.Category.MISSION:
		                                // A MISSION item qualifies once its missions value is at
		                                // most the current mission index minus one. At mission 5,
		                                // items needing up to 4 count. This threshold includes
		                                // skipped missions, unlike GetCompleteMissions.
		                                if ( item.missions <= controller.controllers.mission.GetCurrentMissionIndex() - 1 )
		                                {
            		                        if ( currency )
            		                        {
		                                        if ( controller.counter.values.currency >= item.price )
		                                        {
		                                            count++;
		                                        }
            		                        }
            		                        else
            		                        {
		                                            count++;
                                            }
		                                }
            		                break;
            		        }
		                }
		            }
		        }
		    }
            
		    return count;
		}
		
		/// <summary>
		/// Counts every item in the catalogue, whatever its type, category or state.
		/// </summary>
		public virtual int GetItemsCount()
		{
		    
		    int count = 0;

		    foreach ( Item[][] type in GetTypes() )
		    {
		        foreach ( Item[] category in type )
		        {
		            foreach ( Item item in category )
		            {
                            count++;
		            }
		        }
		    }
		    
            return count;
		}
		
		/// <summary>
		/// Counts items matching both the type and the category, whatever their state.
		/// </summary>
		public virtual int GetItemsCount( Item.Type t, Item.Category c )
		{
		    
		    int count = 0;

		    foreach ( Item[][] type in GetTypes() )
		    {
		        foreach ( Item[] category in type )
		        {
		            foreach ( Item item in category )
		            {
		                if ( item.type == t && item.category == c )
		                {
                            count++;
                        }
		            }
		        }
		    }
		    
            return count;
		}
		
		/// <summary>
		/// With state true, counts matching items that are NORMAL or SELECTED. With state false,
		/// counts only LOCKED ones. Items in any other state are never counted.
		/// </summary>
		public virtual int GetItemsCount( Item.Type t, Item.Category c, bool state )
		{
		    
		    int count = 0;

		    foreach ( Item[][] type in GetTypes() )
		    {
		        foreach ( Item[] category in type )
		        {
		            foreach ( Item item in category )
		            {
		                if ( item.type == t )
		                {
		                    if ( state )
		                    {
		                        if ( item.category == c )
		                        {
    					            switch ( item.state )
    					            {
    					                case Item.State.NORMAL:
    					                case Item.State.SELECTED:
		                                    count++;
    					                    break;
    					            }
		                        }
		                    }
		                    else
		                    {
		                        if ( item.category == c )
		                        {
    					            switch ( item.state )
    					            {
    					                case Item.State.LOCKED:
		                                    count++;
    					                    break;
    					            }
		                        }
		                    }
		                }
		            }
		        }
		    }
            
		    return count;
		}
        
		/// <summary>
		/// Returns the index of the first SELECTED item of the type, or 0 when none is selected. A
		/// caller cannot tell that 0 apart from a selected item whose index is 0.
		/// </summary>
		public virtual int GetCurrentIndex( Item.Type t )
		{
            
		    foreach ( Item[][] type in GetTypes() )
		    {
		        foreach ( Item[] category in type )
		        {
		            foreach ( Item item in category )
		            {
		                if ( item.type == t )
		                {
		                    switch ( item.state )
		                    {
		                        case Item.State.SELECTED:
		                            return item.index;
		                    }
		                }
		            }
		        }
		    }
            
		    return 0;
		}
        
		public virtual int GetRandomIndex( Item.Type t, bool state = false )
		{
            
		    var stateList = new List< int >();
		    var closeList = new List< int >();
            
		    foreach ( Item[][] type in GetTypes() )
		    {
		        foreach ( Item[] category in type )
		        {
		            foreach ( Item item in category )
		            {
		                if ( item.type == t )
		                {
		                    // Items whose action is RANDOM are left out of both pools.
		                    if ( item.action != Item.Action.RANDOM )
		                    {
                                switch ( item.state )
                                {
                                    case Item.State.NORMAL:
		                                stateList.Add( item.index );
                                        break;
                                    case Item.State.SELECTED:
		                                stateList.Add( item.index );
                                        break;
                                    // A LOCKED item enters the closed pool only if its action is
                                    // CLOSED and its category is CURRENCY or FLAG.
                                    case Item.State.LOCKED:
                                        
		                                switch ( item.action )
		                                {
                                            case Item.Action.CLOSED:
		                                        switch ( item.category )
		                                        {
                                                    case Item.Category.CURRENCY:
                                                    case Item.Category.FLAG:
		                                                closeList.Add( item.index );
                                                        break;
                                                }
                                                break;
                                        }
                                        
                                        break;
                                }
                            }
		                }
		            }
		        }
		    }
            
		    // Picks from the NORMAL/SELECTED pool when state is true, and from the closed pool
		    // otherwise. Indexing an empty List throws ArgumentOutOfRangeException, so the chosen
		    // pool must hold at least one item.
		    if ( state )
		    {
		        return stateList[ Math.Random( 0, stateList.Count - 1 ) ];
		    }
            else
            {
		        return closeList[ Math.Random( 0, closeList.Count - 1 ) ];
            }
            
        }

		/// <summary>
		/// Filters by category across every type and ignores action. SELECTED items go into neither
		/// pool.
		/// </summary>
		public virtual int GetRandomIndex( Item.Category category, bool state )
		{
            
		    var stateList = new List< int >();
		    var closeList = new List< int >();
            
            // Seeding 0 keeps the state pool from ever being empty and makes index 0 a candidate
            // on every call. Index 0 is listed twice if an item with index 0 is also NORMAL.
            stateList.Add( 0 );
		    
		    foreach ( Item[][] type in GetTypes() )
		    {
		        foreach ( Item[] items in type )
		        {
		            foreach ( Item item in items )
		            {
		                if ( item.category == category )
		                {
		                    switch ( item.state )
		                    {
		                        case Item.State.NORMAL:
		                            stateList.Add( item.index );
                                    break;
		                        case Item.State.LOCKED:
		                            closeList.Add( item.index );
                                    break;
                                    
		                    }
		                }
		            }
		        }
		    }
            
		    if ( state )
		    {
		        return stateList[ Math.Random( 0, stateList.Count - 1 ) ];
		    }
            else
            {
		        // The closed pool has no seed, so when the category has no LOCKED item this
		        // indexes an empty list and throws.
		        return closeList[ Math.Random( 0, closeList.Count - 1 ) ];
            }
            
        }

		#endregion
	}
}
