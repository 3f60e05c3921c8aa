/*
 * Serializable float wrapper that stores the value's bit pattern XORed with a salt as four bytes,
 * and converts implicitly to and from float. BIFUnion overlays an int, a float and four bytes on
 * the same memory, so the float bits can be XORed as an int and then split into bytes. Conversion
 * from a float uses a fixed salt, while assigning Value, as ++ and -- do, draws a new random salt.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[System.Serializable]
public struct SecuredFloat{
	/// <summary>
	/// All fields share offset 0, so writing f and reading i reinterprets the same 32 bits. The
	/// byte order follows the platform, but encoding and decoding use the same mapping, so values
	/// round-trip.
	/// </summary>
	[StructLayout (LayoutKind.Explicit)]
	struct BIFUnion
	{
		[FieldOffset(0)]
		public int i;
		[FieldOffset(0)]
		public float f;
		[FieldOffset(0)]
	    public byte b1;
		[FieldOffset(1)]
		public byte b2;
		[FieldOffset(2)]
		public byte b3;
		[FieldOffset(3)]
		public byte b4;
	} 
	
	[SerializeField]
	private byte[] myValue;	
	[SerializeField]
	private int salt;
	
	private SecuredFloat(float value)
	{
		salt = 555555;
		BIFUnion u = new BIFUnion();
		u.f = value;
		u.i = (u.i ^ salt);
		myValue = new byte[] { u.b1, u.b2, u.b3, u.b4 };
	}
	
	private float Value	{
		get
		{
			// A default-constructed struct has no byte array and reads as 0.
			if (myValue == null || myValue.Length == 0)
				return 0f;
			BIFUnion u = new BIFUnion ();
			u.b1 = myValue [0];
			u.b2 = myValue [1];
			u.b3 = myValue [2];
			u.b4 = myValue [3];
			u.i = (u.i ^ salt);
			return u.f;
		}	
		
		set
		{
			//generate new random salt
			salt = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
			//encrypt float value into byte array
			myValue = Encrypt(value);
		}
	}
	
	private byte[] Encrypt(float value){
		BIFUnion u = new BIFUnion();
		u.f = value;
		u.i = (u.i ^ salt);
		return new byte[] { u.b1, u.b2, u.b3, u.b4 };
	}
	
	public static implicit operator SecuredFloat(float value)        {
		//implicit conversion from float to SecuredFloat
		return new SecuredFloat(value);
	}

	public static implicit operator float(SecuredFloat value)        {
		//implicit conversion from SecuredFloat to float
		return value.Value;
	}
	
	/// <summary>
	/// The operand is a copy; its Value is decoded, increased by 1, stored again under a new salt,
	/// and the copy is returned.
	/// </summary>
	public static SecuredFloat operator ++(SecuredFloat input)        {	
		input.Value++;
		return input;
	}

	public static SecuredFloat operator --(SecuredFloat input)        {	
		input.Value--;
		return input;
	}	
}
