/*
 * Stores an int as value XOR salt and recovers it by XORing again, since (v^s)^s = v. The
 * constructor, used by the implicit conversion, takes its salt from a shared System.Random under a
 * lock. The Value setter, used by ++ and --, draws a salt from UnityEngine.Random across the int
 * range.
 */
using UnityEngine;

[System.Serializable]
public struct SecuredInt {
	
	[SerializeField]
	private int myValue;
	
	[SerializeField]
	private int salt;

	private static System.Random random = new System.Random();

	private static object syncObj = new object();

	private static int GenerateRandomNumber(){
		lock(syncObj) { 
			// Next(3000) returns 0 to 2999, so the salt falls between 1000 and 3999.
			return random.Next(3000) + 1000; 
		}
	}
	
	private SecuredInt(int value) {
		salt = GenerateRandomNumber();
		myValue = (value ^ salt);
	}
	
	private int Value {
		get	{
			// A default struct has both fields at zero and reads as 0.
			return myValue ^ salt;
		}
		
		set	{
			//generate new random salt
			salt = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
			//encrypt
			myValue = (value ^ salt);
		}
	}
	
	public static implicit operator SecuredInt(int value)        {
		//implicit conversion from int to SecuredInt
		return new SecuredInt(value);
	}
	
	public static implicit operator int(SecuredInt value)        {
		//implicit conversion from SecuredInt to int
		return value.Value;
	}
	
	public static SecuredInt operator ++(SecuredInt input)        {	
		input.Value++;
		return input;
	}
	
	public static SecuredInt operator --(SecuredInt input)        {	
		input.Value--;
		return input;
	}
	
}
