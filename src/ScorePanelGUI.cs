/*
 * Writes the player's saved points, gold and star totals into three labels each time
 * fillWithPlayerValues is called.
 */
using UnityEngine;

public class ScorePanelGUI : MonoBehaviour
{
		private DataManager dataManager;
		private PlayerDataManager playerDataManager;

		public UILabel globalScorelabel;
		public UILabel globalStarslabel;
		public UILabel globalGoldlabel;

		void Awake ()
		{
				this.dataManager = DataManager.GetInstance ();
				//be carefull to get fresh playerdata everytime, as it's there; the player will progress, buy stuff etc..
				this.playerDataManager = this.dataManager.getPlayerDataManager ();
		}

		public void fillWithPlayerValues ()
		{
				// Covers a call that arrives before Awake has set the managers; values are read
				// from playerData on every call.
				if(playerDataManager == null){
						this.dataManager = DataManager.GetInstance ();
						this.playerDataManager = this.dataManager.getPlayerDataManager ();
				}
				this.globalScorelabel.text = "" + this.playerDataManager.playerData.currentPoints + " pts";
				this.globalGoldlabel.text = "" + this.playerDataManager.playerData.currentGold + " $";
				this.globalStarslabel.text = "" + this.playerDataManager.playerData.currentStars;
		}

}
