/*
 * Checks that AdManager.ChoiceRandom gives -1 for no weights or only zeros, the one nonzero index
 * otherwise, and indices roughly in proportion to their weights.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zensatra.Ad;

public class AdTests
{
	[Fact]
	public void ChoiceRandomPicksByWeight()
	{
		Host.Reset();
		AdManager m = AdManager.instance;
		Assert.Equal(-1, m.ChoiceRandom(new List<int>()));
		Assert.Equal(-1, m.ChoiceRandom(new List<int> { 0, 0 }));
		Assert.Equal(1, m.ChoiceRandom(new List<int> { 0, 5, 0 }));
		int[] n = new int[2];
		for (int i = 0; i < 4000; i++)
			n[m.ChoiceRandom(new List<int> { 1, 3 })]++;
		Assert.InRange(n[1], 2800, 3200);
	}
}
