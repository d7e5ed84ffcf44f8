using UnityEngine;
using System.Collections.Generic;

public class CollectCoin : MonoBehaviour {
	public int Count ;
	List<int> cdb_count ;
	List<int> cdb_id ;
	List<int> total_count ;
	List<int> total_id ;
	// Use this for initialization
	void Start () {
		Count = 0 ;
		cdb_id = new List<int>();
		cdb_count = new  List<int>();
		
		// Coins collected this run at which each item is offered; each entry is removed once
		// reached.
		cdb_id.Add(52026);
		cdb_count.Add(1);
		cdb_id.Add(33780);
		cdb_count.Add(10);
		cdb_id.Add(89602);
		cdb_count.Add(25);
		cdb_id.Add(15033);
		cdb_count.Add(50);
		cdb_id.Add(75609);
		cdb_count.Add(100);
		cdb_id.Add(15005);
		cdb_count.Add(300);
		
		total_count = new List<int>();
		total_id = new List<int>();
		// Lifetime coin totals at which each item is offered.
		total_count.Add(100);
		total_id.Add(14089);
		total_count.Add(500);
		total_id.Add(80049);
		total_count.Add(1000);
		total_id.Add(89184);
	}
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Coin"))
		{
			AddPoint(1,transform.position,string.Empty) ;
			GroundDestroyer.Remove(other.gameObject);
			Pool.DestroyPoolObject(other.gameObject);
			SoundGameplayManger.cur.getGood.Play() ;
			for(int i = 0 ; i < cdb_count.Count ;i++)
			{
				// Count is compared after the coin is added, so the 1 threshold fires on the first
				// coin; at least rather than equals, as a kill's 3 points may pass a threshold.
				if(Count >= cdb_count[i])
				{
					if(!CollectionDataBase.GetItem(cdb_id[i]).IsUnlocked)
					{
						ACPopup.Add(cdb_id[i]) ;
						// The milestone is dropped whether or not it was unlocked; i-- keeps the
						// loop on the item shifted into this slot.
						cdb_count.RemoveAt(i);
						cdb_id.RemoveAt(i) ;
						i-- ;
					}
					else
					{
						cdb_count.RemoveAt(i);
						cdb_id.RemoveAt(i) ;
						i-- ;
					}
				}
			}
		}  
	}
	public void AddPoint(int point , Vector3 position , string prefix = "" )
	{
		Count += point;
		UI.Singleton.AddPoint(point,position,prefix) ;
		// The lifetime total always rises by 1 whatever value point has.
		DogGame.Set("total_coin",Variable.Plus(DogGame.Get("total_coin"),VariableExtension.Enc(1))) ;
		int total = VariableExtension.DecInt(DogGame.Get("total_coin")) ;
		for(int j = 0 ; j < total_count.Count ;j++)
		{
			// Uses at least rather than equals, so totals already past a milestone fire on the
			// first coin of the run.
			if(total >= total_count[j])
			{
				if(!CollectionDataBase.GetItem(total_id[j]).IsUnlocked)
				{
					ACPopup.Add(total_id[j]) ;
					total_count.RemoveAt(j);
					total_id.RemoveAt(j--) ;
				}
				else
				{
					total_count.RemoveAt(j);
					total_id.RemoveAt(j--) ;
				}
			}
		}
	}
}
