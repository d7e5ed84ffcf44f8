/*
 * Decides what enemy contact does to the player: while CollectPowerUp reports PowerUp, the enemy
 * is destroyed and scored, and otherwise the game ends. Both outcomes update persisted counters
 * through DogGame. When a counter lands exactly on a milestone, a collection item is queued in
 * ACPopup. GameOver switches from the main camera to the action camera's death pose and then hands
 * off to MasterGame.
 */
using UnityEngine;

public class Damagable : MonoBehaviour
{

	/// <summary>
	/// power_up may be null; then every enemy contact is fatal.
	/// </summary>
	private CollectPowerUp power_up;
	private CollectCoin coin;

	void Start ()
	{
		power_up = GetComponent<CollectPowerUp> ();
		coin = GetComponent<CollectCoin> ();
	}

	void OnTriggerEnter (Collider other)
	{
		// Checked before the tag, so once the game is over no contact counts, not even a power-up
		// kill.
		if (MasterGame.IsGameOver)
			return;

		if (other.CompareTag ("Enemy")) {
			if (power_up != null) {
				// Only PowerUp kills the enemy, awarding 3 points at its position and counting the
				// kill by its object name. A state that is neither value does nothing.
				if (power_up.state == CollectPowerUp.State.PowerUp) {
					Pool.DestroyPoolObject (other.gameObject);
					other.GetComponent<PlayFxOnDead> ().Play (true);
					coin.AddPoint (3, other.transform.position, other.GetComponent<PrefixData>().Prefix);
					DoKillCollection (other.name);
				} else if (power_up.state == CollectPowerUp.State.None) {
					GameOver ();
					DoDeathCollection ();
				}
			} else {
				GameOver ();
				DoDeathCollection ();
			}

		}

	}
	//===================================================================================================================
	public void GameOver ()
	{
		// The main camera is turned off and the UI hidden, so the action camera in its death pose
		// is the only view.
		GetComponent<AudioSource> ().Play ();
		MasterGame.Singleton.MainCamera.enabled = false;
		UI.Singleton.MainUI.GetComponent<CanvasGroup> ().alpha = 0f;

		// Switches to the death camera pose on the action camera, where there is a CollectPowerUp
		// component.
		if (power_up != null) {
			power_up.SetCam (1);
			power_up.actionCamera.enabled = true;
			power_up.animator.SetTrigger ("DEAD");
		}
		MasterGame.Singleton.GameOver ();

		// The run count is stored encoded; Variable.Plus decodes both sides, adds them and
		// re-encodes, so 9 plus 1 stores an encoded 10.
		string count = DogGame.Get ("play_count");
		count = Variable.Plus (count, 1.Enc ());
		DogGame.Set ("play_count", count);

		// Only the exact values 10, 20, 50 and 100 offer an item, and only if it is still locked;
		// counts in between give nothing.
		if (count.DecInt () == 10) {
			if (!CollectionDataBase.GetItem (47687).IsUnlocked) {
				ACPopup.Add (47687);
			}
		} else if (count.DecInt () == 20) {
			if (!CollectionDataBase.GetItem (19373).IsUnlocked) {
				ACPopup.Add (19373);
			}
		} else if (count.DecInt () == 50) {
			if (!CollectionDataBase.GetItem (46959).IsUnlocked) {
				ACPopup.Add (46959);
			}
		} else if (count.DecInt () == 100) {
			if (!CollectionDataBase.GetItem (22464).IsUnlocked) {
				ACPopup.Add (22464);
			}
		}
	}

	void DoDeathCollection ()
	{		
		// Counts deaths by enemy contact. The milestones are exactly 1, 10, 50, 100 and 300, each
		// offering its item if it is still locked.
		DogGame.Set ("dead_by_monster", Variable.Plus (DogGame.Get ("dead_by_monster"), 1.Enc ()));

		if (DogGame.Get ("dead_by_monster").DecInt () == 1) {
			if (!CollectionDataBase.GetItem (46987).IsUnlocked) {
				ACPopup.Add (46987);
			}
		} else if (DogGame.Get ("dead_by_monster").DecInt () == 10) {
			if (!CollectionDataBase.GetItem (95596).IsUnlocked) {
				ACPopup.Add (95596);
			}
		} else if (DogGame.Get ("dead_by_monster").DecInt () == 50) {
			if (!CollectionDataBase.GetItem (25050).IsUnlocked) {
				ACPopup.Add (25050);
			}
		} else if (DogGame.Get ("dead_by_monster").DecInt () == 100) {
			if (!CollectionDataBase.GetItem (48808).IsUnlocked) {
				ACPopup.Add (48808);
			}
		} else if (DogGame.Get ("dead_by_monster").DecInt () == 300) {
			if (!CollectionDataBase.GetItem (75295).IsUnlocked) {
				ACPopup.Add (75295);
			}
		}
	}

	void DoKillCollection (string mob_name)
	{
		// Spaces are stripped before comparing, so an enemy object named AI 0 counts as AI0. Names
		// other than AI0, AI1 and AI2 are not counted at all.
		mob_name = mob_name.RemoveSpace ();

		if (mob_name == "AI0") {

			// The counter key is built from the stripped name, so each enemy kind keeps its own
			// persisted kill count. The milestones are 1, 10, 25, 50 and 100; the else only
			// separates the first milestone from the rest.
			DogGame.Set ("kill_mon" + mob_name, Variable.Plus (DogGame.Get ("kill_mon" + mob_name), 1.Enc ()));

			if (DogGame.Get ("kill_mon" + mob_name).DecInt () == 1) {
				if (!CollectionDataBase.GetItem (65718).IsUnlocked) {
					ACPopup.Add (65718);
				}
			} else {
				if (DogGame.Get ("kill_mon" + mob_name).DecInt () == 10) {
					if (!CollectionDataBase.GetItem (56146).IsUnlocked) {
						ACPopup.Add (56146);
					}
				} else if (DogGame.Get ("kill_mon" + mob_name).DecInt () == 25) {
					if (!CollectionDataBase.GetItem (89596).IsUnlocked) {
						ACPopup.Add (89596);
					}
				} else if (DogGame.Get ("kill_mon" + mob_name).DecInt () == 50) {
					if (!CollectionDataBase.GetItem (53636).IsUnlocked) {
						ACPopup.Add (53636);
					}
				} else if (DogGame.Get ("kill_mon" + mob_name).DecInt () == 100) {
					if (!CollectionDataBase.GetItem (46051).IsUnlocked) {
						ACPopup.Add (46051);
					}
				}
			}

		}

		if (mob_name == "AI1") {
			// Same counting as for AI0, with its own item ids.
			DogGame.Set ("kill_mon" + mob_name, Variable.Plus (DogGame.Get ("kill_mon" + mob_name), 1.Enc ()));

			if (DogGame.Get ("kill_mon" + mob_name).DecInt () == 1) {
				if (!CollectionDataBase.GetItem (11789).IsUnlocked) {
					ACPopup.Add (11789);
				}
			} else {
				if (DogGame.Get ("kill_mon" + mob_name).DecInt () == 10) {
					if (!CollectionDataBase.GetItem (87536).IsUnlocked) {
						ACPopup.Add (87536);
					}
				} else if (DogGame.Get ("kill_mon" + mob_name).DecInt () == 25) {
					if (!CollectionDataBase.GetItem (44729).IsUnlocked) {
						ACPopup.Add (44729);
					}
				} else if (DogGame.Get ("kill_mon" + mob_name).DecInt () == 50) {
					if (!CollectionDataBase.GetItem (51411).IsUnlocked) {
						ACPopup.Add (51411);
					}
				} else if (DogGame.Get ("kill_mon" + mob_name).DecInt () == 100) {
					if (!CollectionDataBase.GetItem (56037).IsUnlocked) {
						ACPopup.Add (56037);
					}
				}
			}
		}

		if (mob_name == "AI2") {
			// Same counting as for AI0, with its own item ids.
			DogGame.Set ("kill_mon" + mob_name, Variable.Plus (DogGame.Get ("kill_mon" + mob_name), 1.Enc ()));

			if (DogGame.Get ("kill_mon" + mob_name).DecInt () == 1) {
				if (!CollectionDataBase.GetItem (92081).IsUnlocked) {
					ACPopup.Add (92081);
				}
			} else {
				if (DogGame.Get ("kill_mon" + mob_name).DecInt () == 10) {
					if (!CollectionDataBase.GetItem (47502).IsUnlocked) {
						ACPopup.Add (47502);
					}
				} else if (DogGame.Get ("kill_mon" + mob_name).DecInt () == 25) {
					if (!CollectionDataBase.GetItem (47215).IsUnlocked) {
						ACPopup.Add (47215);
					}
				} else if (DogGame.Get ("kill_mon" + mob_name).DecInt () == 50) {
					if (!CollectionDataBase.GetItem (99365).IsUnlocked) {
						ACPopup.Add (99365);
					}
				} else if (DogGame.Get ("kill_mon" + mob_name).DecInt () == 100) {
					if (!CollectionDataBase.GetItem (24229).IsUnlocked) {
						ACPopup.Add (24229);
					}
				}
			}
		}
	}
}
