/*
 * A mutable generic holder of four named components, r, g, b and a, with no arithmetic.
 */
using System;

namespace Alsanor.Utils.Math
{
	public class Vector4<T> {
		
		public T r { 
			get;
			set;
		}
		
		public T g {  
			get;
			set;
		}
		
		public T b {  
			get;
			set;
		}
		
		public T a {  
			get;
			set;
		}
	}
}
