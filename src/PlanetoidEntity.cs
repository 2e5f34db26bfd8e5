/*
 * The planet split into nSectors round its x-y plane, counted from +x towards +y; neighbours
 * differ by one and wrap at nSectors. Music started on it is the subclass's to handle.
 */
using UnityEngine;

public class PlanetoidEntity : MonoBehaviour {

	public int nSectors = 16;

	protected Transform planet;
	protected float planetRadius;
	protected float sectorPseudoArc;

	protected void Awake() {
		planet = PlanetoidObject.FindPlanet();
		planetRadius = PlanetoidObject.RadiusOf(planet);
		sectorPseudoArc = 2f * Mathf.PI * planetRadius / nSectors;
	}

	private float SectorAngle() {
		return 2f * Mathf.PI / nSectors;
	}

	protected Vector3 GetSurfacePointFromSector(int sector, float offset) {
		float angle = (sector + 0.5f) * SectorAngle();
		return planet.position + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f) * (planetRadius + offset);
	}

	protected int GetSectorFromSurfacePoint(Vector3 point) {
		Vector3 d = point - planet.position;
		float angle = Mathf.Atan2(d.y, d.x);
		if(angle < 0f)
			angle += 2f * Mathf.PI;
		return Mathf.FloorToInt(angle / SectorAngle()) % nSectors;
	}

	protected virtual void StartMusicAt(Vector3 position) {
	}

	protected virtual void StopMusic() {
	}
}
