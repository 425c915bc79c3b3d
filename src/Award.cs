/*
 * Holds an award's kind, number and weight, and orders awards by weight. addProbability changes
 * only _probability, which getProbability, ToString and AwardsComparer read, while getProb keeps
 * the constructor's value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Award
{
		private AwardKind kind;
		private int number;
		private int _probability;
		private int probability;
		public Award (AwardKind kind, int number, int probability)
		{
				this.kind = kind;
				this.number = number;
				this.probability = probability;
				//żeby tamtego później nie modyfikować
				this._probability = probability;
		}

		public AwardKind getKind ()
		{
				return kind;
		}

		public int getProbability ()
		{
				return _probability;
		}

		public int getNumber ()
		{
				return number;
		}
	public override string ToString ()
	{
		return "Kind: "+kind+" number: "+number+" prob: "+_probability;
	}

	/// <summary>
	/// With the default 0 nothing changes; a weight of 10 after addProbability(5) reads 15 from
	/// getProbability but 10 from getProb.
	/// </summary>
	public void addProbability(int probability = 0){
		_probability += probability;
	}

	public int getProb(){
		return probability;
	}


}
public class AwardsComparer:IComparer<Award>{
	public int Compare(Award x, Award y){
		// A null award sorts before any award, and two nulls are equal.
		if (x == null)
		{
			if (y == null)
			{
				return 0;
			}
			else
			{
				return -1;
			}
		}
		else
		{
			if (y == null)
			{
				return 1;
			}
			else
			{
				if (x.getProbability() < y.getProbability())
				{
					return -1;
				}
				else if (x.getProbability() == y.getProbability())
				{
					return 0;
				}
				else
				{
					return 1;
				}
			}
		}
	}



}
