/*
 * Holds the selected car model and team and the team material lists, reached through a static
 * instance set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;
public class TeamsMaterialsManager : MonoBehaviour {

	public static TeamsMaterialsManager instance;

	public enum CarModel
	{
		Caddy,
		Monster,
		Cop,
		F1
	}
	public enum Teams
	{
		Celtas,
		Caballeros,
		Bulls,
		Likers,
		Spurs
	}


	public CarModel carSelected;
	public Teams teamSelected;

	public List<Material> matTeamPrimary = new List<Material>();
	public List<Material> matTeamSecondary = new List<Material>();
	void Awake()
	{
		instance = this;
	}

}
