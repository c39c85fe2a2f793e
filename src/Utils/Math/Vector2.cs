using System;

namespace Alsanor.Utils.Math
{
	/// <summary>
	/// A plain mutable pair with no arithmetic. Vector2F adds the operators for float.
	/// </summary>
	public class Vector2<T> {
		
		public T x { 
			get;
			set;
		}
		
		public T y {  
			get;
			set;
		}
	}

	public class Vector2F : Vector2<float>
	{
		
		/// <summary>
		/// calculates v1 + v2
		/// </summary>
		public static Vector2F operator+(Vector2F v1, Vector2F v2){
			Vector2F summand = new Vector2F();
			summand.x = v1.x + v2.x;
			summand.y = v1.y + v2.y;
			
			return summand;
		}
		
		/// <summary>
		/// calculates v1 - v2
		/// </summary>
		public static Vector2F operator-(Vector2F v1, Vector2F v2){
			Vector2F dividend = new Vector2F();
			dividend.x = v1.x - v2.x;
			dividend.y = v1.y - v2.y;
			
			return dividend;
		}
		
		/// <summary>
		/// calculates the vector v scaled by the factor p
		/// </summary>
		public static Vector2F operator*(Vector2F v, float p){
			Vector2F scalar = new Vector2F();
			scalar.x = v.x * p;
			scalar.y = v.y * p;
			
			return scalar;
		}
	}
}
