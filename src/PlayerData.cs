/// <summary>
/// Holds the four stats of one character and persists each stat to AppPlayerPrefs under keys of the
/// form "player" + id + "_stat". Each setter updates the field and writes the stored value in the
/// same call. loadPlayerData reads all four back and derives player_type by casting the id onto the
/// enum, so ids 0 to 8 map to Knight through Zombie.
/// </summary>
public class PlayerData {
	
		// Các thông số để update
	public int id_player;
	public int Stamina;
	public int Control;
	public int Attack;
	public int Speed;
	
	
	// Kiểu nhân vật
	public PLAYER_TYPE player_type;
		
	/// <summary>
	/// Stats stay at zero and player_type stays Knight until loadPlayerData or the setters run.
	/// </summary>
	public PlayerData (int _id_player)
	{
		id_player = _id_player;
	}
	
	public void setPlayerData(int _stamina, int _control, int _attack, int _speed) {
		SetStamina(_stamina);
		SetControl(_control);
		SetAttack(_attack);
		SetSpeed(_speed);
	}
		
	public void loadPlayerData () {
			// int.Parse throws if a stored value is not a number.
			Stamina = int.Parse(AppPlayerPrefs.getValue("player" + id_player + "_stamina", AppPlayerPrefs.PARAM_TYPE.INT));
			Control = int.Parse(AppPlayerPrefs.getValue("player" + id_player + "_control", AppPlayerPrefs.PARAM_TYPE.INT));
			Attack = int.Parse(AppPlayerPrefs.getValue("player" + id_player + "_attack", AppPlayerPrefs.PARAM_TYPE.INT));
			Speed = int.Parse(AppPlayerPrefs.getValue("player" + id_player + "_speed", AppPlayerPrefs.PARAM_TYPE.INT));
		// Example: id 3 gives Barbarian. An id outside 0 to 8 gives an unnamed enum value, for
		// which isStaticAttack returns false.
		player_type = (PLAYER_TYPE)id_player;
	}
	
	
	public void SetStamina(int _stamina)
	{
		Stamina = _stamina;
		// Each setter writes to prefs immediately, so setPlayerData performs four separate writes.
		AppPlayerPrefs.recordValue("player" + id_player + "_stamina", _stamina.ToString(), AppPlayerPrefs.PARAM_TYPE.INT);
	}
	public void SetControl(int _control)
	{
		Control = _control;
		AppPlayerPrefs.recordValue("player" + id_player + "_control", _control.ToString(), AppPlayerPrefs.PARAM_TYPE.INT);
	}
	public void SetAttack(int _attack)
	{
		Attack = _attack;
		AppPlayerPrefs.recordValue("player" + id_player + "_attack", _attack.ToString(), AppPlayerPrefs.PARAM_TYPE.INT);
	}
	public void SetSpeed(int _speed)
	{
		Speed = _speed;
		AppPlayerPrefs.recordValue("player" + id_player + "_speed", _speed.ToString(), AppPlayerPrefs.PARAM_TYPE.INT);
	}

	
	// Kiểu nhân vật
	public enum PLAYER_TYPE { 	Knight, 
								Wizard, 
								Elven, 
								Barbarian, 
								Skeleton_knight,
								Skeleton_archer,
								Skeleton_mage,
								Death_knight,
								Zombie };

	/// <summary>
	/// True for Barbarian, Elven, Skeleton_archer, Wizard and Skeleton_mage. False for the other
	/// four.
	/// </summary>
	public bool isStaticAttack() {
		if (player_type == PLAYER_TYPE.Barbarian || 
			player_type == PLAYER_TYPE.Elven ||
			player_type == PLAYER_TYPE.Skeleton_archer ||
			player_type == PLAYER_TYPE.Wizard ||
			player_type == PLAYER_TYPE.Skeleton_mage) {
			return true;
		} 
		return false;
	}
}
