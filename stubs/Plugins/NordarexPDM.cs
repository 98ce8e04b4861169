// Stand-in for the Nordarex PDM particle package: the components that its demo screen reads and
// writes, with those fields only. They hold their settings; no particles are simulated.
using UnityEngine;

namespace Nordarex.PDM
{
	public class AttractParticles : MonoBehaviour
	{
		public bool Turbulance;
		public float Turbulance_strength, Turbulance_frequency;
		public Vector3 Axis_affected = Vector3.one;
		public bool splash_effect, vortex_motion;
		public int Vortex_count;
		public float Vortex_life, Vortex_angularvelocity, Vortex_scale, Vortex_center_size;
		public Color Vortex_center_color = Color.white;
		public bool Show_vortex, Color_force;
		public Color Force_color = Color.white;
		public bool use_exponent;
		public float affectDistance = 10f, dumpen;
		public bool smoothattraction, repel, make_moving_star;
		public float star_trail_dist;
		public int star_trails;
		public float trail_distance, speed_of_trail, distance_of_trail, trail_length_out, size_of_trail_out, distance_between_trail, vertical_trail_separation, smooth_trail;
		public bool Lerp_velocity;
		public int Time_to_update;
	}

	public class SplinerP : MonoBehaviour
	{
		public bool With_manip, Add_point, Accelerate;
		public int CurveQuality = 10;
		public float Motion_Speed = 1f;
	}

	public class PlaceParticleOnSpline : MonoBehaviour
	{
		public int Interpolate_steps = 5;
		public float Reduce_factor = 1f;
	}

	public class PlaceParticleOnGround : MonoBehaviour
	{
		public float Circle_radius, Dist_Above_Terrain, spread;
		public int loosen_circle;
		public bool is_target;
	}

	public class ProceduralNoisePDM : MonoBehaviour
	{
	}

	public class PlaceParticleFREEFORM : MonoBehaviour
	{
		public float Delay;
	}

	public class ThirdPersonCameraPDM : MonoBehaviour
	{
		public float distance = 7f, height = 3f;
	}

	public class SKinnedGAmeobjEmit : MonoBehaviour
	{
		public bool extend_life;
		public float Return_speed;
	}

	public class ImageToParticles : MonoBehaviour
	{
		public float PARTICLE_SIZE, DEPTH_FACTOR, SCALE_FACTOR = 1f;
	}

	public class ImageToParticlesDYNAMIC : MonoBehaviour
	{
		public float PARTICLE_SIZE, DEPTH_FACTOR, SCALE_FACTOR = 1f;
		public bool Changing_texture;
	}

	public class GameobjectProjection : MonoBehaviour
	{
		public float extend, Return_speed, Wind_speed;
		public bool fix_initial, letloose, Gravity_Mode, follow_particles, Remove_colliders;
	}
}
