using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the board's coins. A_REGULAR_COINS_PREFABS holds the gold cookie (0) and its box-collider
/// variant (1); A_SPECIAL_COIN_PREFABS is indexed by coin type (1 to 8; slot 5 is unused, since a
/// giant cookie is a converted gold one). Coins handed back wait inactive under the pool.
/// </summary>
[System.Serializable]
public class GameObjectPool : MonoBehaviour {
	private GameObject[]	m_regular_prefabs;
	private GameObject[]	m_special_prefabs;
	private Transform		m_pool_transform;
	private Dictionary<GameObject, List<GameObject>>	m_free_coins = new Dictionary<GameObject, List<GameObject>>();
	private Dictionary<GameObject, GameObject>			m_prefab_of_coin = new Dictionary<GameObject, GameObject>();
	
	public virtual void init ( int gold_count, int gold_box_count, GameObject[] regular_prefabs, GameObject[] special_prefabs, Transform pool_transform ) {
		m_regular_prefabs = regular_prefabs;
		m_special_prefabs = special_prefabs;
		m_pool_transform = pool_transform;
		
		for( int i = 0; i < gold_count; i++ ) return_object( Make_Coin( m_regular_prefabs[0] ) );
		for( int i = 0; i < gold_box_count; i++ ) return_object( Make_Coin( m_regular_prefabs[1] ) );
	}
	
	public virtual GameObject get_object ( int coin_type, bool use_box ) {
		GameObject prefab;
		if( coin_type == 0 ) prefab = use_box ? m_regular_prefabs[1] : m_regular_prefabs[0];
		else prefab = m_special_prefabs[coin_type];
		
		GameObject coin;
		List<GameObject> free_coins = Free_Coins( prefab );
		if( free_coins.Count > 0 ) {
			coin = free_coins[free_coins.Count - 1];
			free_coins.RemoveAt(free_coins.Count - 1);
		}
		else coin = Make_Coin( prefab );
		
		coin.SetActiveRecursively(true);
		
		// A reused coin may have been grown by a special or giant conversion.
		coin.transform.localScale = prefab.transform.localScale;
		
		Coin coin_script = (Coin) coin.GetComponent(typeof(Coin));
		coin_script.m_coin_type = coin_type;
		coin_script.touched_down = 0;
		// Coin.Start turns Update off for all but giant cookies; a reused coin may become one.
		coin_script.enabled = true;
		
		return coin;
	}
	
	public virtual void return_object ( GameObject coin ) {
		coin.SetActiveRecursively(false);
		coin.transform.parent = m_pool_transform;
		Free_Coins( m_prefab_of_coin[coin] ).Add( coin );
	}
	
	private GameObject Make_Coin ( GameObject prefab ) {
		GameObject coin = (GameObject) Instantiate( prefab );
		coin.transform.parent = m_pool_transform;
		m_prefab_of_coin[coin] = prefab;
		return coin;
	}
	
	private List<GameObject> Free_Coins ( GameObject prefab ) {
		if( !m_free_coins.ContainsKey( prefab ) ) m_free_coins[prefab] = new List<GameObject>();
		return m_free_coins[prefab];
	}
}
