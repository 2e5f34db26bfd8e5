/*
 * Splits the planet into nSectors, each holding a cloud and up to two trees. While music plays,
 * the musician's sector gains humidity each frame and sectors above 0.9 spread it to neighbours,
 * more weakly the further they are; the Humidity setter turns that value into cloud animation,
 * thunder, rain and its loop sound. Rain raises vegetation, which plants the first tree past 0.45
 * and the second past 0.9; destroyed trees reset their sector.
 */
using UnityEngine;

public class Ecosystem : PlanetoidEntity {
	
	public float cloudOffset=3f;
	public GameObject[] cloudPrefabs;
	public float cloudGrowthRate=1f;
	public float cloudShrinkRate=0.1f;
	
	public GameObject[] treePrefabs;
	public float treeGrowthRate=4f;
	
	private Vector3 musician;
	private bool music;
	private int treesPerSector=2;
	
    /// <summary>
    /// A struct, so its properties are always changed through ecosystem_state[i] directly; a copy
    /// in a local would drop the change.
    /// </summary>
    private struct Sector {
		public Transform[] trees;
		private float humidity;
		private float vegetation;
		private bool raining;
		private Transform cloud;
		private int grownTrees;
		private int treeIndex;
		private ParticleEmitter rain;
		private bool cloudIsVisible;
		
		public float Humidity{
			get { return humidity;}
			set{ 
				// Keeps the clip time within 0 to 1 before the checks below compare it.
				cloud.animation["Take 001"].time=Mathf.Clamp01(cloud.animation["Take 001"].time);
				// Tests use the raw value before clamping: a cloud shown while reversing plays
				// forward once humidity passes 0.25, with a 20% thunder chance, and reverses below
				// 0.1.
				if( (value > 0.25f ) && (cloud.animation["Take 001"].speed < 0f ) ){
					cloud.animation["Take 001"].speed=1f;
					cloudIsVisible=true;
					if(Random.value < thunderProbability){
						Manager_AudioEffects.Instance.AudioEvent(cloud.gameObject, Manager_AudioEffects.AudioClips.Thunder);
					}
				}else if (value < 0.1 && (cloud.animation["Take 001"].speed >= 0f) ){
					cloud.animation["Take 001"].speed=-1f;
				}
				// A cloud that is reversing and back within its first half second puffs away once
				// and is then scaled to zero.
				if(cloudIsVisible && cloud.animation["Take 001"].speed < 0f && cloud.animation["Take 001"].time < 0.5f && cloud.animation["Take 001"].time >0f ){
					Manager_VisualEffects.Instance.VFXEvent(cloud.gameObject, Manager_VisualEffects.VFX.CloudPuff);
					Manager_AudioEffects.Instance.AudioEvent(cloud.gameObject, Manager_AudioEffects.AudioClips.CloudFades);
					cloudIsVisible = false;
				}
				humidity=value;
				humidity = Mathf.Clamp01(humidity);
				cloud.localScale= cloudIsVisible ? Vector3.one*1.5f: Vector3.zero;
				
				// Rain starts at full humidity and stops only below 0.95, so small dips after
				// raining don't toggle it every frame.
				if(!isRaining && humidity >=1){
					isRaining=true;
					rain.emit=true;
					Manager_AudioEffects.Instance.StartAudioLoop(cloud.gameObject, Manager_AudioEffects.AudioClips.Rain);
				}
				if( isRaining && humidity < 0.95 ){
					isRaining=false;
					rain.emit=false;
					Manager_AudioEffects.Instance.StopAudioLoop(cloud.gameObject);
				}
			}
		}
		
		public float Vegetation{
			get{ return vegetation;}
			set{ 
				vegetation=value;
				vegetation = Mathf.Clamp01(vegetation);
			}
		}
		
		public bool isRaining {
			get{ return raining;}
			set{ raining = value;}
		}
		
		
		public Transform Cloud{
			get{ return cloud;}
			set{ cloud = value;}
		}
		
		public int GrownTrees{
			get{ return grownTrees;}
			set{ grownTrees = value;}
		}
		
		public void SetSector(int i, float humidity, float vegetation, Transform cloud){
			cloudIsVisible=false;
			Cloud=cloud;
			Transform rainTransform=cloud.Find("Rain");
			rain=rainTransform.particleEmitter;
			// With humidity 0 and the cloud's speed left at 0 by Start, the setter reverses the
			// clip while the cloud is hidden, so no puff plays.
			Humidity=humidity;
			Vegetation=vegetation;
			isRaining=false;
			grownTrees=0;
			treeIndex=Random.Range(0,4);
			trees = new Transform[2];
		}
	}
	
	private Ecosystem.Sector[] ecosystem_state;
	/// <summary>
	/// Static so the nested Sector struct can read it.
	/// </summary>
	private static float thunderProbability=0.2f;
	void Start () {
		music = false;
		ecosystem_state = new Ecosystem.Sector[nSectors];
		for(int i=0; i < nSectors; i++){
			Vector3 cloudPosition = GetSurfacePointFromSector(i, cloudOffset);
			Vector3 down = planet.position - cloudPosition;
			Quaternion cloudRotation = Quaternion.LookRotation(Vector3.forward, -down);
			GameObject cloud = (GameObject) Instantiate( cloudPrefabs[Random.Range(0,cloudPrefabs.Length)], cloudPosition, cloudRotation);
			cloud.transform.parent=transform;
			// Speed 0 holds the cloud still until its sector's humidity sets a direction.
			cloud.animation["Take 001"].speed=0f;
			cloud.animation.Play();
			ecosystem_state[i].SetSector(i, 0f, 0f, cloud.transform);
		}
	}
	
	protected override void StartMusicAt(Vector3 position){
		musician = position;
		music = true;
	}
	protected override void StopMusic(){
		music = false;
	}
	
	/// <summary>
	/// Only called while a sector has 0 or 1 trees, so the search below finds a free slot in the
	/// two-slot array.
	/// </summary>
	private void PlantTree(int sector){
		ecosystem_state[sector].GrownTrees++;
		int i=0;
		while(ecosystem_state[sector].trees[i]!=null){
			i++;
		}
		var position = GetSurfacePointFromSector(sector, 0f);
		var down = planet.position - position;
		var sideDir = Vector3.Cross(Vector3.forward, down);
		var sectorParity=sector%2;
		// Integer division makes the side factor -1+i, so slot 0 sits one sectorPseudoArc to one
		// side and slot 1 at the sector point; z gets (1+parity+i)*4, e.g. 12 for slot 1 of an odd
		// sector.
		GameObject tree = (GameObject) Instantiate(treePrefabs [Random.Range(0,treePrefabs.Length)],position+sideDir.normalized*(-treesPerSector/2+i)*sectorPseudoArc + new Vector3(0f,0f, (1+sectorParity+i)*4f), Quaternion.identity);
		// Slot 0 trees get scale 2 to 2.5 and slot 1 trees 2.75 to 3.25.
		float treeScale=2+i*0.75f+Random.value*0.5f;
		tree.BroadcastMessage("SetScale", new Vector3(treeScale, treeScale, treeScale));
		tree.transform.parent=transform;
		Manager_AudioEffects.Instance.AudioEvent(tree, Manager_AudioEffects.AudioClips.TreeSprouts);
		if(tree==null){
			Debug.Log ("WTF!!!!");
		}
		tree.BroadcastMessage ("SetPlanet", planet);
		tree.transform.position+=down.normalized*0.5f;
		ecosystem_state[sector].trees[i]=tree.transform;
		Manager_Game.Instance.PlantedTree();
	}
	
	/// <summary>
	/// Clears the tree's slot and zeroes its sector, which reverses the cloud and stops any rain;
	/// the break leaves only the inner loop.
	/// </summary>
	private void Message_TreeDestroyed(GameObject tree){
		for(int j=0; j<nSectors; j++){
			for(int i=0; i< treesPerSector; i++){
				if(ecosystem_state[j].trees[i]!=null && ecosystem_state[j].trees[i].gameObject==tree){
					ecosystem_state[j].trees[i]=null;
					ecosystem_state[j].GrownTrees--;
					ecosystem_state[j].Vegetation=0f;
					ecosystem_state[j].Humidity=0f;
					break;
				}
			}
		}
	}
	
	private void ChangeHumidity(int sector, float mod){
		ecosystem_state[sector].Humidity+=mod*Time.deltaTime;
	}
	
	/// <summary>
	/// Tree count and vegetation are read before growth, so at most one tree is planted per call,
	/// judged on the previous frame's value.
	/// </summary>
	private void UpdateVegetation(int sector){
		float vegetation = ecosystem_state[sector].Vegetation;
		int trees = ecosystem_state[sector].GrownTrees;
		if(ecosystem_state[sector].isRaining){
			ecosystem_state[sector].Vegetation+=Time.deltaTime*treeGrowthRate;
		}
		if(trees==0 && vegetation >0.45){
			PlantTree(sector);
		}
		if(trees==1 && vegetation >0.90){
			PlantTree(sector);
		}
	}
	
	/// <summary>
	/// Across the loop every sector is some i's neighbour, so all sectors get -5, which the setter
	/// clamps to 0 after reversing clouds and stopping rain.
	/// </summary>
	private void Message_DrySectors(){
		if(music){
			int sectorPointedByMusician=GetSectorFromSurfacePoint(musician);
			for(int i=0; i<nSectors; i++){
				int sectorLeft=(i-1)<0 ? nSectors-1 : i-1 ;
				int sectorRight=(i+1)>nSectors-1 ? 0 : i+1 ;
				ecosystem_state[sectorPointedByMusician].Humidity=-5f;
				ecosystem_state[sectorLeft].Humidity=-5f;
				ecosystem_state[sectorRight].Humidity=-5f;
			}
		}
	}

	void Update(){
		int sectorPointedByMusician=-1;
		if(music){
			sectorPointedByMusician=GetSectorFromSurfacePoint(musician);
			ChangeHumidity(sectorPointedByMusician, cloudGrowthRate);
		}
		
		for(int i=0; i<nSectors; i++){
			UpdateVegetation(i);
			
			// Distance round the planet, the shorter way; unused with no music.
			float sectorDist=Mathf.Abs(i-sectorPointedByMusician);
			sectorDist=Mathf.Min(sectorDist, nSectors-sectorDist);
			if( music && ecosystem_state[i].Humidity >0.9){
				int sectorLeft=(i-1)<0 ? nSectors-1 : i-1 ;
				int sectorRight=(i+1)>nSectors-1 ? 0 : i+1 ;
				// Spread falls with distance: neighbours of the musician's sector get the full
				// rate, those of a sector two away a third.
				ChangeHumidity(sectorLeft, cloudGrowthRate / (1+sectorDist) );
				ChangeHumidity(sectorRight, cloudGrowthRate/ (1+sectorDist) );
			}
			// Sectors more than one from the musician, or all when no music plays, lose
			// cloudShrinkRate per second.
			if( !music || sectorDist > 1  ){
				ChangeHumidity(i, -cloudShrinkRate);
			}
		}
	}
}
