/*
 * Angle helpers for the view sector. A comparer orders points by clockwise angle from the sector's
 * left edge, and the other functions turn an unsigned angle into a full-turn or signed one, using
 * the side given by a cross product with up.
 */
using UnityEngine;
using System.Collections;

public class FieldOfViewHelper{
	
	public class Vector3Sorter : System.Collections.Generic.IComparer<Vector3>
	{
		private Vector3 basePosition;
		private Vector3 baseVector;
		private Vector3 baseUp;
		
		/// <summary>
		/// The reference direction is forward rotated left by half the angle, so points along the
		/// left edge compare as 0.
		/// </summary>
		public Vector3Sorter(Vector3 position, Vector3 forward, float angle, Vector3 up)
		{
			basePosition = position;
			Quaternion rotationQuaternion = Quaternion.AngleAxis(-angle * 0.5f, up);
			baseVector = rotationQuaternion * forward;
			
			baseUp = up;
		}
		
		public int Compare (Vector3 lhs, Vector3 rhs)
		{
			var checkClockwiseAngle_lhs = FieldOfViewHelper.ContAngle(baseVector, lhs - basePosition, baseUp);
			var checkClockwiseAngle_rhs = FieldOfViewHelper.ContAngle(baseVector, rhs - basePosition, baseUp);
			
			int _result = checkClockwiseAngle_lhs.CompareTo(checkClockwiseAngle_rhs);
			
			return _result;
		}
	};
	
	/// <summary>
	/// Returns the clockwise angle from fwd in 0..360: a target 90 degrees to the left gives 270,
	/// and angles within 0.02 of a full turn snap to just below 0.
	/// </summary>
	public static float ContAngle(Vector3 fwd, Vector3 targetDir, Vector3 up)
	{
		float _angle = Vector3.Angle(fwd, targetDir);

		if(AngleDir(fwd, targetDir, up) == -1){
			_angle = 360.0f - _angle;
			
			if(_angle > 359.98f){
				_angle -= 360.0f;
			}

			return _angle;
		}
		else{
			return _angle;
		}
	}

	//ViewMode
	public static float ContAngle180(Vector3 fwd, Vector3 targetDir, Vector3 up)
	{
			// Like ContAngle, but left-side results above 180 become negative, so 270 is returned
			// as -90.
			float _angle = Vector3.Angle(fwd, targetDir);
			
			if(AngleDir(fwd, targetDir, up) == -1){
				_angle = 360.0f - _angle;
				
				if(_angle > 359.98f){
					_angle -= 360.0f;
				}
				
				if(_angle > 180.0f){
					_angle -= 360.0f;
				}
				
				return _angle;
			}
			else{
				return _angle;
			}
	}

	/// <summary>
	/// Sign of the cross product along up: 1 for a target to the right of fwd, -1 to the left, 0
	/// when parallel.
	/// </summary>
	public static int AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up){
		
		Vector3 _perp = Vector3.Cross(fwd, targetDir);
		float _dir = Vector3.Dot(_perp, up);
		
		if(_dir > 0.0){
			return 1;
		}else if(_dir < 0.0){
			return -1;
		}else{
			return 0;
		}
	}
}
