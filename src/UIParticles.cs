/*
 * Pools numberOfParticles child UISprites as a 2D particle burst. Play resets the pool; Update
 * then ages each active sprite, moves, scales, rotates and tints it from curves sampled at age
 * over lifetime, and spawns more at particlesPerSecond until particlesToSpawn are used. Each slot
 * spawns at most once per Play, and playing clears once a frame finds no active sprite. In edit
 * mode Setup builds nothing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIParticles : MonoBehaviour {
	public UIAtlas atlas;
	public string spriteName;
	
	public int numberOfParticles = 50;
	public float lifetime = 1.0f;
	public float speed = 1.0f;
	public float minRotationOverTime;
	public float maxRotationOverTime;
	public float minSize = 1.0f;
	public float maxSize = 1.0f;
	
	public int particlesPerSecond = 20;
	public int particlesToSpawn = 50;
	
	public AnimationCurve speedOverTime;
	public AnimationCurve sizeOverTime;
	public Gradient colorOverTime;
	
	public int depth;
	public float spawnAngleMin = 0f;
	public float spawnAngleMax = 359f;
	
	private UISprite[] pSprites;
	private Vector3[] pDirection;
	private float[] pLifetime;
	private float[] pRotation;
	private float[] pStartSize;
	
	private bool playing;
	private int particlesSpawned;
	private float particleSpawnTimer;
	private float particleSpawnInterval;

	void Awake()
	{
		Setup();
	}

	void Update () 
	{
		if(playing)
		{
			// Stays true only if no sprite was active this frame, which is the signal to stop.
			bool stillAlive = true;
			
			for(int i = 0; i<numberOfParticles; i++)
			{
				if(pSprites[i].gameObject.activeSelf)
				{					
					//Increment Lifetime
					pLifetime[i] += Time.deltaTime;
					//0-1 based on life
					float lerpVal = pLifetime[i] / lifetime;

					//Check if we should disable this one, Otherwise lerp new values
					if(lerpVal>1.0f)
					{
						NGUITools.SetActive(pSprites[i].gameObject, false);
					}
					else
					{
						// With lifetime 2 and age 0.5 the curves read at 0.25, and the z rotation
						// is a quarter of the way from 0 to this sprite's pRotation.
						float newSpeed = speed * speedOverTime.Evaluate(lerpVal);
						float newSize = pStartSize[i] * sizeOverTime.Evaluate(lerpVal);
						Color newColor = colorOverTime.Evaluate(lerpVal);
					
						pSprites[i].transform.localPosition += (newSpeed * pDirection[i] * Time.deltaTime);
						pSprites[i].transform.localScale = new Vector3(newSize,newSize,1.0f);
						pSprites[i].transform.rotation = Quaternion.Euler(0,0,Mathf.Lerp(0,pRotation[i],lerpVal));
						pSprites[i].color = newColor;
					}
					
					//If any of the particles are alive, keep the overall system running
					if(stillAlive)
					{
						stillAlive = false;
					}
				}
			}
			
			//Next Particle spawn
			if(particlesSpawned<particlesToSpawn)
			{
				particleSpawnTimer += Time.deltaTime;
				
				// At most one sprite spawns per frame and the timer restarts at 0; 20 per second
				// gives an interval of 0.05 s.
				if(particleSpawnTimer > particleSpawnInterval)
				{
					particleSpawnTimer = 0;
					SpawnParticle(particlesSpawned);
				}
			}
			
			//Check to kill it
			if(stillAlive)
			{
				playing = false;
			}
		}
	}
	
	public void Play()
	{
		Setup ();
		Stop ();
		
		playing = true;
		particlesSpawned = 0;
		particleSpawnInterval = 1.0f / (float)particlesPerSecond;
		// The spawned count doubles as the slot index, so this clamp keeps SpawnParticle inside
		// the pool arrays; the field itself is overwritten.
		if(particlesToSpawn>numberOfParticles)
		{
			particlesToSpawn = numberOfParticles;
		}
		// Spawning one now means the first Update sees an active sprite and doesn't stop at once.
		SpawnParticle(0);
	}
	
	public void Stop()
	{
		playing = false;
		for(int i=0; i<numberOfParticles; i++)
		{
			// SpawnParticle leaves pLifetime alone, so this reset is what starts each reused slot
			// at age 0.
			pLifetime[i] = 0;
			NGUITools.SetActive(pSprites[i].gameObject, false);
		}
	}
	
	public void ChangeSprite(string spriteName)
	{
		// Storing the name lets sprites built by a later Setup use it.
		this.spriteName = spriteName;
		for(int i=0; i<pSprites.Length; i++)
		{
			pSprites[i].spriteName = spriteName;
		}
	}

	private void SpawnParticle(int particleIndex)
	{
		float rndAngle = Random.Range(spawnAngleMin, spawnAngleMax);
		float rndAngleInRads = rndAngle * Mathf.Deg2Rad;
		
		// The angle in degrees becomes a unit direction: 90 gives (0, 1, 0).
		pDirection[particleIndex] = new Vector3(Mathf.Cos(rndAngleInRads), Mathf.Sin(rndAngleInRads));
		pStartSize[particleIndex] = Random.Range(minSize, maxSize);
		pRotation[particleIndex] = Random.Range(minRotationOverTime, maxRotationOverTime);
		
		// The sprites are the emitter's children, so a zero localPosition places them at the
		// emitter in its own space.
		pSprites[particleIndex].transform.localPosition = Vector3.zero;
		
		float newSpawnSize = pStartSize[particleIndex] * sizeOverTime.Evaluate(0);
		pSprites[particleIndex].transform.localScale = new Vector3(newSpawnSize,newSpawnSize,1);

		NGUITools.SetActive(pSprites[particleIndex].gameObject, true);
		
		pSprites[particleIndex].color = colorOverTime.Evaluate(0);
		
		particlesSpawned ++;
	}

	private void Setup()
	{
		// ExecuteInEditMode makes Awake run in the editor too, where DestroyImmediate is needed
		// because Destroy is not allowed outside play mode.
		if(Application.isPlaying == false)
		{
			//Destroy any preview sprites if they exist
			if(pSprites != null)
			{
				for(int i=0; i<pSprites.Length; i++)
				{
					DestroyImmediate(pSprites[i].gameObject);
				}
				
				pSprites = null;
			}
			
			return;
		}
		
		// Rebuilt only when missing or when numberOfParticles changed; each sprite shares this
		// object's layer, is parented here and starts inactive.
		if(pSprites == null || pSprites.Length != numberOfParticles)
		{
			pSprites = new UISprite[numberOfParticles];
			pDirection = new Vector3[numberOfParticles];
			pStartSize = new float[numberOfParticles];
			pLifetime = new float[numberOfParticles];
			pRotation = new float[numberOfParticles];
			
			for(int i = 0; i<numberOfParticles; i++)
			{
				GameObject newParticle = new GameObject("Part_" + i);
				newParticle.layer = gameObject.layer;
				pSprites[i] = newParticle.AddComponent<UISprite>();
				pSprites[i].atlas = atlas;
				pSprites[i].spriteName = spriteName;
				pSprites[i].depth = depth;
				pSprites[i].MakePixelPerfect();
				
				pSprites[i].transform.parent = transform;
				NGUITools.SetActive(pSprites[i].gameObject, false);
			}
		}
	}
}
