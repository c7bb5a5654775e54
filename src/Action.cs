/*
 * Builds one game action from a LitJson object. The casts need every key present, with integers
 * for the numeric fields, and the two costs are read only through getters.
 */
using LitJson;

public class Action {
	public int id, category, turns, damage;
	public string name, description;
	private int stamina, mana;

	public Action(JsonData data) {
		id = (int) data["id"];
		name = data["name"].ToString();
		description = data["description"].ToString();
		category = (int) data["category"];
		turns = (int) data["turns"];
		damage = (int) data["damage"];
		stamina = (int) data["stamina"];
		mana = (int) data["mana"];
	}

	public int getStaminaCost() {
		return stamina;
	}

	public int getManaCost() {
		return mana;
	}
}
