/*
 * Decides whether the art of a weapon pocket can be used now. It reads the current deck and quest
 * status from the scene's RootManager and requires a zero recharge turn for the pocket's deck slot
 * and enough of each of four point counters. When a GameManagerObject exists, it also checks each
 * of the art's result entries against that manager's drop counters. Any unmet condition returns
 * false.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArtUtil
{
	public static bool GetActive( string pocketId )
	{
		RootManager m = GameObject.Find( "RootManager" ).GetComponent<RootManager>();	
		WeaponPocketData d = m.data.weaponPocketList.GetWeaponPocketDataById( pocketId );
		DeckData c = m.data.deckList.GetCurrentDeckData();
		
		// A pocket without art data is never active.
		if( d.unitArtData != null )
		{
			// The -1 stays when the pocket fills none of the four deck slots, so the recharge test
			// below fails and the method returns false.
			int rechargeTurn = -1;
			
			if( pocketId == c.leaderWeaponPocketId )
			{
				rechargeTurn = m.data.questStatusData.rechargeTurn1;
			}
			else if( pocketId == c.subWeaponPocketId0 )
			{
				rechargeTurn = m.data.questStatusData.rechargeTurn2;
			}
			else if( pocketId == c.subWeaponPocketId1 )
			{
				rechargeTurn = m.data.questStatusData.rechargeTurn3;
			}
			else if( pocketId == c.subWeaponPocketId2 )
			{
				rechargeTurn = m.data.questStatusData.rechargeTurn4;
			}
			
			int zanPoint = m.data.questStatusData.zanPoint;
			int totsuPoint = m.data.questStatusData.totsuPoint;
			int saiPoint = m.data.questStatusData.saiPoint;
			int gekiPoint = m.data.questStatusData.gekiPoint;
			
			int zanNeedPoint = d.unitArtData.needZanPt;
			int totsuNeedPoint = d.unitArtData.needTotsuPt;
			int saiNeedPoint = d.unitArtData.needSaiPt;
			int gekiNeedPoint = d.unitArtData.needGekiPt;
			
			// Every need must be met at once: zanPoint 3 against needZanPt 4 gives false even when
			// the other three counters suffice.
			bool b = ( rechargeTurn == 0 && zanPoint >= zanNeedPoint && totsuPoint >= totsuNeedPoint && saiPoint >= saiNeedPoint && gekiPoint >= gekiNeedPoint );
			
			if( b )
			{
				GameObject o = GameObject.Find( "GameManagerObject" );
				// With no GameManagerObject in the scene, the drop checks are skipped and the
				// recharge and point test alone decides.
				if( o == null )
				{
					return true;
				}
				GameManager manager = o.GetComponent<GameManager>();
				
				List<ArtResultData> list = d.unitArtData.results;
				// Results are checked in order, and the first whose required drop count is zero
				// ends the method with false; types not listed fall to the default branch and
				// never block.
				for( int i=0; i<list.Count; i++ )
				{
					ArtResultData artResultData = list[i];
					
					switch( artResultData.type )
					{
						case 8376000:
							if( manager.num_drop_zan == 0 )
							{
								return false;
							}
							break;
						
						case 8386000:
							if( manager.num_drop_totsu == 0 )
							{
								return false;
							}
							break;
						
						case 8396000:
							if( manager.num_drop_sai == 0 )
							{
								return false;
							}
							break;
						
						case 8406000:
							if( manager.num_drop_geki == 0 )
							{
								return false;
							}
							break;
						
						case 8416000:
							if( manager.num_drop_mei == 0 )
							{
								return false;
							}
							break;
						
						// For these types, the attr of the enhancement data returned for argument
						// 1 picks which drop pair is tested, and a nonzero plain or plus count is
						// enough.
						case 8326000:
						case 8336000:
						case 8346000:
						case 8356000:
						case 8366000:
						{
							EnhancementData enhancementData = artResultData.GetEnhancementData( 1 );
							switch( enhancementData.attr )
							{
								case 1:
									if( manager.num_drop_zan == 0 && manager.num_drop_zan_plus == 0 )
									{
										return false;
									}
									break;
								
								case 2:
									if( manager.num_drop_totsu == 0 && manager.num_drop_totsu_plus == 0 )
									{
										return false;
									}
									break;
								
								case 3:
									if( manager.num_drop_sai == 0 && manager.num_drop_sai_plus == 0 )
									{
										return false;
									}
									break;
								
								case 4:
									if( manager.num_drop_geki == 0 && manager.num_drop_geki_plus == 0 )
									{
										return false;
									}
									break;
								
								case 5:
									if( manager.num_drop_mei == 0 && manager.num_drop_mei_plus == 0 )
									{
										return false;
									}
									break;
									
								// An attr outside 1 to 5 makes the art unusable.
								default:
									return false;
							}
							break;
						}
						
						default:
							break;
					}
				}
				
				return true; 
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}
	}
}
