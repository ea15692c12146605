/*
 * Keeps the player's save in two matching shapes: UnobscuredPlayerData with plain ints, which
 * LitJson reads and writes, and PlayerData, which holds the scalar values as ObscuredInt in
 * memory. Obscured and UnObscured convert between the two, copying each list and dictionary so the
 * objects never share a collection. Both constructors start a new player owning plane 0 and world
 * 0, with empty status and achievement maps.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class UnobscuredPlayerData {
	public int PlaneID;
	public int WorldID;
	public int Coins;
	public int Stars;
	public List<int>PlaneList;
	public List<int>WorldList;
	public Dictionary<string, int>Status;
	public Dictionary<string, bool>Achievement;
	public int LastLoginTimestamp;

	public UnobscuredPlayerData() {
		this.PlaneID = 0;
		this.WorldID = 0;
		this.Coins = 0;
		this.Stars = 0;
		this.PlaneList = new List<int>();
		this.PlaneList.Add(0);
		this.WorldList = new List<int>();
		this.WorldList.Add(0);
		this.Status = new Dictionary<string, int>();
		this.Achievement = new Dictionary<string, bool>();
		this.LastLoginTimestamp = 0;
	}

	/// <summary>
	/// Copies field by field; the plain ints become ObscuredInt through that type's implicit
	/// conversion, and the collections are rebuilt from these ones.
	/// </summary>
	public PlayerData Obscured() {
		var obscuredData = new PlayerData() {
			PlaneID = this.PlaneID, 
			WorldID = this.WorldID,
			Coins = this.Coins,
			Stars = this.Stars,
			PlaneList = new List<int>(this.PlaneList),
			WorldList = new List<int>(this.WorldList),
			Status = new Dictionary<string, int>(this.Status),
			Achievement = new Dictionary<string, bool>(this.Achievement),
			LastLoginTimestamp = this.LastLoginTimestamp,
		};

		return obscuredData;
	}
}

public class PlayerData {
	public ObscuredInt PlaneID;
	public ObscuredInt WorldID;
	public ObscuredInt Coins;
	public ObscuredInt Stars;
	public List<int>PlaneList;
	public List<int>WorldList;
	public Dictionary<string, int>Status;
	public Dictionary<string, bool>Achievement;
	public ObscuredInt LastLoginTimestamp;


	public PlayerData(){
		this.PlaneID = 0;
		this.WorldID = 0;
		this.Coins = 0;
		this.Stars = 0;
		this.PlaneList = new List<int>();
		this.PlaneList.Add(0);
		this.WorldList = new List<int>();
		this.WorldList.Add(0);
		this.Status = new Dictionary<string, int>();
		this.Achievement = new Dictionary<string, bool>();
		this.LastLoginTimestamp = 0;
	}

	/// <summary>
	/// The reverse of Obscured: the ObscuredInt values convert back to plain ints, giving the shape
	/// that Save serializes and Load parses.
	/// </summary>
	public UnobscuredPlayerData UnObscured() {
		var unobscuredData = new UnobscuredPlayerData() {
			PlaneID = this.PlaneID, 
			WorldID = this.WorldID,
			Coins = this.Coins,
			Stars = this.Stars,
			PlaneList = new List<int>(this.PlaneList),
			WorldList = new List<int>(this.WorldList),
			Status = new Dictionary<string, int>(this.Status),
			Achievement = new Dictionary<string, bool>(this.Achievement),
			LastLoginTimestamp = this.LastLoginTimestamp,
		};
		
		return unobscuredData;
	}


}
