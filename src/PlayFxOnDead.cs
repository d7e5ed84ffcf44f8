/// <summary>
/// The death effect of an enemy.
/// </summary>
public class PlayFxOnDead : PlayFx {
	public void Play (bool withChildren) {
		Spawn(withChildren) ;
	}
}
