/*
 * Drives the player's bike every frame. It reads throttle and steering from the touch or PC input
 * component, then picks a gear and engine pitch from the speed. It turns engine, brake and drag
 * forces into an acceleration and adjusts that by the surface code stored in map under the bike.
 * The same lookup moves a checkpoint counter that only steps 0→1→2→3→4 in order; crossing the
 * first checkpoint after the fourth closes a lap, updates the stored best times and hands the
 * recorded replay to GhostScript. Replay points are sampled about every 0.1 s from the lap start.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// One replay sample: world position, yaw in degrees and seconds since that lap's recording began;
/// CarScript writes these and GhostScript interpolates between consecutive ones.
/// </summary>
public class Point {
	public Vector3 position;
	public float angle;
	public float time;
	
	public Point(Vector3 p, float a, float t){
		position = p;
		angle = a;
		time = t;
	}
}

public class CarScript : MonoBehaviour {
	/// <summary>
	/// Surface codes as stored in map; the switch in Update compares the cell under the bike
	/// against these values.
	/// </summary>
	private const short WALL = 0;
	private const short ROAD = 1;
	private const short GRASS = 2;
	private const short PIANO = 3;
	private const short DIRT = 4;
	private const short CHECKPOINT1 = 5;
	private const short CHECKPOINT2 = 6;
	private const short CHECKPOINT3 = 7;
	private const short CHECKPOINT4 = 8;

	public Vector3 initialPosition;
	public Vector3 initialRotation;
	[HideInInspector] public float velocity;
	[HideInInspector] public float carAngleMomentum;
	[HideInInspector] public float carAngle;
	[HideInInspector] public int gear;
	public ParticleEmitter gearSparks;
	public ParticleEmitter dust;
	
	public float engineForceGear1 = 4400; // F = N
	public float engineForceGear2 = 4600; // F = N
	public float engineForceGear3 = 4800; // F = N
	public float engineForceGear4 = 5000; // F = N
	public float engineForceGear5 = 6000; // F = N
	public float engineForceGear6 = 7000; // F = N
	/// <summary>
	/// Thresholds in the displayed speed unit (velocity × 4.1); they choose both the shown gear and
	/// which engine force applies.
	/// </summary>
	public float speedChangeGear2 = 50;
	public float speedChangeGear3 = 100;
	public float speedChangeGear4 = 150;
	public float speedChangeGear5 = 200;
	public float speedChangeGear6 = 250;
	public float brakeForce = 4000; // F = N
	public float massVehicule = 200; // m = Kg
	/// <summary>
	/// Multiplies the square of speed in every acceleration formula, so this drag grows
	/// quadratically with speed.
	/// </summary>
	public float airResistance = 0.5f; // b = Kg/m
	/// <summary>
	/// Linear drag; when braking or coasting it is subtracted once in the input branch and once
	/// more by the surface switch for road-like cells.
	/// </summary>
	public float roadResistance = 50; // b = Kg/s
	public float steering = 10f;
	private string track;
	private float acceleration;
	private Vector2 input;
	public Transform thisTransform;
	private Renderer thisRenderer;
	private AudioSource thisAudio;
	private float absVelocity;
	private float absVelocityKmh;
	/// <summary>
	/// 0 before the first line crossing; 1 to 4 record the last checkpoint passed in order.
	/// </summary>
	private int checkpoint;
	public GameObject chrono;
	private GUIChronoScript chronoScript;
	public GameObject times;
	private GUILapTimeScript timesScript;
	public GameObject crash;
	private GUICrashScript crashScript;
	public GameObject shadow;
	private Transform shadowTransform;
	private Renderer shadowRenderer;
	/// <summary>
	/// Surface grid indexed by the bike's world x / scale.x and z / scale.z, truncated to int.
	/// </summary>
	public short[,] map;
	public Vector3 scale;
	/// <summary>
	/// World extent in x and z, read by the minimap to place the player marker.
	/// </summary>
	public Vector2 mapSize;
	
	private Texture textureCenter;
	private Texture textureRight;
	private Texture textureLeft;
	
	public GhostScript ghostScript;
	
	private PCInputScript pcInputScript;
	private TouchInputScript touchInputScript;
	private bool isMobile;
	/// <summary>
	/// Last surface code seen, so the dust emitter is switched only when the surface changes.
	/// </summary>
	private int lastGroundStatus;
	
	private ArrayList replay;
	private bool replaySaving;
	private float replayInitTime;
	private int replaySlot;
	
	/// <summary>
	/// Team is stored zero-based, and texture names use it plus one; the three textures are the
	/// upright, right-lean and left-lean bike.
	/// </summary>
	void Start () {
		track = PlayerPrefs.GetString("track", string.Empty);
		shadowTransform = shadow.transform;
		shadowRenderer = shadow.renderer;
		
		replaySaving = false;
		
		int team = PlayerPrefs.GetInt("team", 0) + 1;
		textureCenter = (Texture)Resources.Load("moto_" + team, typeof(Texture));
		textureRight = (Texture)Resources.Load("moto_" + team + "_d", typeof(Texture));
		textureLeft = (Texture)Resources.Load("moto_" + team + "_i", typeof(Texture));
		// A scale of -1 on x mirrors the texture horizontally.
		renderer.material.mainTextureScale = new Vector2(-1f, 1f);
		
		gear = 1;
		velocity = 0;
		acceleration = 0;
		checkpoint = 0;
		
		chronoScript = chrono.GetComponent<GUIChronoScript>();
		timesScript = times.GetComponent<GUILapTimeScript>();
		crashScript = crash.GetComponent<GUICrashScript>();
		
		ghostScript = GameObject.FindGameObjectWithTag("GhostCar").GetComponent<GhostScript>();
		
		// Both angles start at the object's current yaw; from then on Update rebuilds the rotation
		// from carAngleMomentum each frame.
		carAngleMomentum = transform.eulerAngles.y;
		carAngle = carAngleMomentum;
		thisTransform = transform;
		thisRenderer = renderer;
		thisAudio = audio;
		thisTransform.position = initialPosition;
		thisTransform.rotation = Quaternion.Euler(initialRotation);
		thisRenderer.material.mainTexture = textureCenter;
		input = new Vector2(0f, 0f);
		
		// Only the input component that matches isMobile is looked up, and Update reads only that
		// one.
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			isMobile = true;
			touchInputScript = GameObject.FindGameObjectWithTag("TouchInput").GetComponent<TouchInputScript>();
		} else {
			isMobile = false;
			pcInputScript = GameObject.FindGameObjectWithTag("PCInput").GetComponent<PCInputScript>();
		}
		
		// Road = 1 ; Pianos = 3
		lastGroundStatus = ROAD;
	}
	
	void Update () {
		if(isMobile) {
			input = touchInputScript.input;
		} else {
			input = pcInputScript.input;
		}
		
		absVelocity = Mathf.Abs(velocity);
		// 4.1 converts the internal speed to the displayed unit, the same factor the speedometer
		// uses.
		absVelocityKmh = absVelocity * 4.1f;
		// Pitch is 1 + 0.4 × (gear − 1) plus the fraction of the current gear's band covered; e.g.
		// at 75 with the defaults: gear 2, pitch 1.4 + (75 − 50) / 50 = 1.9. Sparks fire only when
		// the gear goes up.
		if(absVelocityKmh < speedChangeGear2) {
			gear = 1;
			thisAudio.pitch = 1f + 0.4f * (gear - 1) + absVelocityKmh / speedChangeGear2;
		} else if(absVelocityKmh < speedChangeGear3) {
			if(gear < 2) {
				gearSparks.Emit();
			}
			gear = 2;
			thisAudio.pitch = 1f + 0.4f * (gear - 1) + (absVelocityKmh - speedChangeGear2) / (speedChangeGear3 - speedChangeGear2);
		} else if(absVelocityKmh < speedChangeGear4) {
			if(gear < 3) {
				gearSparks.Emit();
			}
			gear = 3;
			thisAudio.pitch = 1f + 0.4f * (gear - 1) + (absVelocityKmh - speedChangeGear3) / (speedChangeGear4 - speedChangeGear3);
		} else if(absVelocityKmh < speedChangeGear5) {
			if(gear < 4) {
				gearSparks.Emit();
			}
			gear = 4;
			thisAudio.pitch = 1f + 0.4f * (gear - 1) + (absVelocityKmh - speedChangeGear4) / (speedChangeGear5 - speedChangeGear4);
		} else if(absVelocityKmh < speedChangeGear6) {
			if(gear < 5) {
				gearSparks.Emit();
			}
			gear = 5;
			thisAudio.pitch = 1f + 0.4f * (gear - 1) + (absVelocityKmh - speedChangeGear5) / (speedChangeGear6 - speedChangeGear5);
		} else {
			if(gear < 6) {
				gearSparks.Emit();
			}
			gear = 6;
			// Top gear's pitch fraction treats its band as 250 to 300, so above 300 the pitch
			// keeps rising past 3.
			thisAudio.pitch = 1f + 0.4f * (gear - 1) + (absVelocityKmh - speedChangeGear6) / (300f - speedChangeGear6);
		}
		
		// Throttle gives the gear's force minus quadratic drag, over mass; e.g. gear 1 at
		// absVelocity 10: (4400 − 0.5 × 100) / 200 = 21.75.
		if(input.y > 0) {
			if(absVelocityKmh < speedChangeGear2) {
				acceleration = (engineForceGear1 - airResistance * absVelocity * absVelocity)/massVehicule;
			} else if(absVelocityKmh < speedChangeGear3) {
				acceleration = (engineForceGear2 - airResistance * absVelocity * absVelocity)/massVehicule;
			} else if(absVelocityKmh < speedChangeGear4) {
				acceleration = (engineForceGear3 - airResistance * absVelocity * absVelocity)/massVehicule;
			} else if(absVelocityKmh < speedChangeGear5) {
				acceleration = (engineForceGear4 - airResistance * absVelocity * absVelocity)/massVehicule;
			} else if(absVelocityKmh < speedChangeGear6) {
				acceleration = (engineForceGear5 - airResistance * absVelocity * absVelocity)/massVehicule;
			} else {
				acceleration = (engineForceGear6 - airResistance * absVelocity * absVelocity)/massVehicule;
			}
		} else if(input.y < 0) {
			acceleration = (-brakeForce - roadResistance * absVelocity - airResistance * absVelocity * absVelocity)/massVehicule;
		} else {
			acceleration = (-roadResistance * absVelocity - airResistance * absVelocity * absVelocity)/massVehicule;
		}
		
		// Check Collisions
		switch(map[(int)(thisTransform.position.x / scale.x), (int)(thisTransform.position.z / scale.z)]) {
		// The cell comes from world x and z divided by scale and truncated; e.g. x 25 with scale.x
		// 10 reads column 2.
		case ROAD:
			acceleration -= roadResistance * absVelocity / massVehicule;
			if(lastGroundStatus != ROAD) {
				lastGroundStatus = ROAD;
				dust.emit = false;
			}
			break;
		case PIANO:
			acceleration -= roadResistance * absVelocity / massVehicule;
			// Kerb, dirt and grass vibrate the device on every frame the bike spends on them.
			Handheld.Vibrate();
			if(lastGroundStatus != PIANO) {
				lastGroundStatus = PIANO;
				dust.emit = false;
			}
			break;
		case DIRT:
			// Dirt adds ten times the linear road drag and grass six times, so the bike slows much
			// faster off the road.
			acceleration -= 10 * roadResistance * absVelocity / massVehicule;
			Handheld.Vibrate();
			if(lastGroundStatus != DIRT) {
				dust.emit = true;
				lastGroundStatus = DIRT;
			}
			break;
		case GRASS:
			acceleration -= 6 * roadResistance * absVelocity / massVehicule;
			Handheld.Vibrate();
			if(lastGroundStatus != GRASS) {
				lastGroundStatus = GRASS;
				dust.emit = false;
			}
			break;
		// A wall shows the crash text and loads the score scene.
		case WALL:
			if(lastGroundStatus != WALL) {
				lastGroundStatus = WALL;
				dust.emit = false;
			}
			crashScript.Crash();
			Application.LoadLevel("score");
	    	break;
		// The first crossing starts the stopwatch, replay recording and ghost playback; later
		// crossings count only after all four checkpoints were passed in order.
		case CHECKPOINT1:
			if(checkpoint == 0) {
				chronoScript.NewLap();
				checkpoint = 1;
				ReplayStartSaving();
				ghostScript.StartReplay();
			} else if(checkpoint == 4) {
				// Last Lap
				replay.Add(new Point(thisTransform.position, thisTransform.eulerAngles.y, Time.time - replayInitTime));
				
				// A last point is stored at the crossing; NewLap then sets lastLapTime to the lap
				// just ended.
				chronoScript.NewLap();
				// A single track_time key and a per-track key each keep the lowest lap, defaulting
				// to 1000 and 100000 s; only beating the per-track record shows the best-lap text
				// and gives the ghost this replay.
				if(PlayerPrefs.GetFloat("track_time", 1000) > chronoScript.lastLapTime) {
					PlayerPrefs.SetFloat("track_time", chronoScript.lastLapTime);
					PlayerPrefs.Save();
				}
				if(PlayerPrefs.GetFloat(track + "_lap1", 100000) > chronoScript.lastLapTime) {
					PlayerPrefs.SetFloat(track + "_lap1", chronoScript.lastLapTime);
					PlayerPrefs.Save();
					timesScript.LapTimeBest(chronoScript.lastLapTime);
					
					ghostScript.SetNewReplay(replay);
				} else {
					timesScript.LapTime(chronoScript.lastLapTime);
				}
				// Recording restarts with a new list, the ghost replays from its start, and the
				// counter goes back to 1 for the next lap.
				ReplayStartSaving();
				ghostScript.StartReplay();
				checkpoint = 1;
			}
			break;
		case CHECKPOINT2:
			if(checkpoint == 1) {
				checkpoint = 2;
			}
			break;
		case CHECKPOINT3:
			if(checkpoint == 2) {
				checkpoint = 3;
			}
			break;
		case CHECKPOINT4:
			if(checkpoint == 3) {
				checkpoint = 4;
			}
			break;
		default:
			acceleration -= roadResistance * absVelocity / massVehicule;
			dust.emit = false;
		break;
		}
		
		// Change Velocity
		velocity += acceleration * Time.deltaTime;
		// Speed never drops below zero, so braking stops the bike but never reverses it.
		if(velocity < 0) {
			velocity = 0.0f;
		}
		
		// Change angle
		if(input.x != 0f) {
			// The target heading turns by up to 180° per second times the input, scaled by v / (v
			// + 1) so a nearly stopped bike barely turns; e.g. absVelocity 9 at full input gives
			// 162°/s.
			carAngle = carAngleMomentum + 180f * input.x * absVelocity / (absVelocity + 1) * Time.deltaTime;
			// Positive steering input shows the left-lean texture on both bike and shadow,
			// negative the right-lean one.
			if(input.x > 0) {
				thisRenderer.material.mainTexture = textureLeft;
				shadowRenderer.material.mainTexture = textureLeft;
			} else {
				thisRenderer.material.mainTexture = textureRight;
				shadowRenderer.material.mainTexture = textureRight;
			}
		} else {
			thisRenderer.material.mainTexture = textureCenter;
			shadowRenderer.material.mainTexture = textureCenter;
		}
		// Heading eases toward carAngle by the factor 1 / (v / 80 + 1): at rest it snaps, and at v
		// 80 it covers half the gap per frame, so fast bikes turn more slowly.
		carAngleMomentum = Mathf.LerpAngle(carAngleMomentum, carAngle, 1f / (absVelocity / 80f + 1f));
		
		// Move
		thisTransform.position = new Vector3(	thisTransform.position.x + velocity * Mathf.Cos(carAngleMomentum * Mathf.PI/180) * Time.deltaTime,
												thisTransform.position.y,
												thisTransform.position.z - velocity * Mathf.Sin(carAngleMomentum * Mathf.PI/180) * Time.deltaTime);
		
		// The move above follows (cos θ, −sin θ) in x-z, which is the object's local +x axis under
		// this yaw; e.g. θ 90 moves toward −z.
		thisTransform.rotation = Quaternion.Euler(0f, carAngleMomentum, 0f);
		
		// Change Shadow according to angle
		shadowTransform.localPosition = new Vector3(
				-0.05f - 0.05f * Mathf.Sin(thisTransform.eulerAngles.y * Mathf.PI/180),
				shadowTransform.localPosition.y,
				0.2f * Mathf.Cos(thisTransform.eulerAngles.y * Mathf.PI/180));
		
			// Save Replay Equal Slots Length
		if(replaySaving && Time.time - replayInitTime - replaySlot * 0.1f > 0) {
			// A sample is taken on the first frame past each 0.1 s slot, so point k lies near k ×
			// 0.1 s; GhostScript's interpolation relies on this spacing.
			replay.Add(new Point(thisTransform.position, thisTransform.eulerAngles.y, Time.time - replayInitTime));
			replaySlot++;
		}
	}
	/// <summary>
	/// Starts a new list with a point at time 0 and sets slot 1, so the next sample is due 0.1 s
	/// later; any older list stays with whoever still references it, such as the ghost.
	/// </summary>
	private void ReplayStartSaving() {
		replay = new ArrayList();
		replay.Add(new Point(thisTransform.position, thisTransform.eulerAngles.y, 0f));
		replaySaving = true;
		replayInitTime = Time.time;
		replaySlot = 1;
	}
}
