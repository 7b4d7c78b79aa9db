/*
 * Checks the static product catalogue: looking up products by number and by ProductName, packages
 * within a product, and package options anywhere in the list. Also checks the text form of option
 * selections that PackageOption.CreateDescription writes and FromDescription parses back,
 * including how parsing handles empty, incomplete, malformed and repeated entries.
 */
using System;
using System.Collections.Generic;
using Brimeto.IS.Base;
using Brimeto.IS.Base.Packaging;
using Xunit;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// The product package list (ProductList catalogue, PackageOption descriptions).
	/// </summary>
	public class ProductListTests
	{
		[Fact]
		public void CatalogueFindsProductsPackagesAndOptions()
		{
			Product tim = ProductList.GetProduct(6266000);
			Assert.Equal("Brimeto Integrity Manager", tim.ProductName);
			Assert.Same(tim, ProductList.FindProduct(ProductName.PN_Tim));
			Assert.Equal(200, ProductList.FindProduct(ProductName.PN_Tnc).ProductId);
			// A ProductName without a catalogue entry gives null, as does a package number asked
			// for as a product.
			Assert.Null(ProductList.FindProduct(ProductName.PN_Mimic));
			Assert.Null(ProductList.GetProduct(6266010));

			Package rt = tim.GetPackage(6266010);
			Assert.Equal("Realtime system", rt.PackageName);
			Assert.True(rt.DefaultFlags[ProtectionType.PT_RtkEngine]);
			Assert.Equal(10, rt.DefaultCounts[ProtectionCount.PC_Stations]);
			Assert.Equal(2, rt.PackageOptions.Count);
			// 6266030 is an option number, not a package, so GetPackage returns null.
			Assert.Null(tim.GetPackage(6266030));

			// Both TIM packages share the five-stations option; the post-processing one has no PP option.
			PackageOption five = rt.GetPackageOption(6266030);
			// The same option object is reached from both packages and from FindPackageOptions.
			Assert.Same(five, tim.GetPackage(6266020).GetPackageOption(6266030));
			Assert.Null(tim.GetPackage(6266020).GetPackageOption(6266040));
			Assert.Same(five, ProductList.FindPackageOptions(6266030));
			Assert.Equal(98u, five.MaxQuantity);
			Assert.Equal(5, five.DefaultCounts[ProtectionCount.PC_Receivers]);
			Assert.True(ProductList.FindPackageOptions(6266040).DefaultFlags[ProtectionType.PT_PPEngine]);
			Assert.Null(ProductList.FindPackageOptions(510));

			// The list handed out is a copy.
			ProductList.TheProductList.Clear();
			// Clearing the returned list leaves the catalogue with its three products.
			Assert.Equal(3, ProductList.TheProductList.Count);
		}

		[Fact]
		public void DescriptionsListQuantityAndOptionAndReadBack()
		{
			Dictionary<int, uint> selected = new Dictionary<int, uint>();
			selected.Add(6266030, 2);
			selected.Add(6266040, 1);
			string text = PackageOption.CreateDescription(selected);
			// Each entry becomes the quantity, "x", a space and the id, and entries are joined
			// with a comma and a space.
			Assert.Equal("2x 6266030, 1x 6266040", text);
			Assert.Equal(selected, PackageOption.FromDescription(text));

			Dictionary<PackageOption, uint> byOption = new Dictionary<PackageOption, uint>();
			byOption.Add(ProductList.FindPackageOptions(6266040), 3);
			Assert.Equal("3x 6266040", PackageOption.CreateDescription(byOption));
			// The extended form puts the option's description in place of its id.
			Assert.Equal("3x Post processing", PackageOption.CreateExtendedDescription(byOption));

			// Unknown ids are left out of the extended text.
			selected.Add(4711, 5);
			// No option has id 4711, so only the two known entries appear.
			Assert.Equal("2x Five additional stations, 1x Post processing", PackageOption.CreateExtendedDescription(selected));
			Assert.Equal("", PackageOption.CreateDescription(new Dictionary<int, uint>()));
		}

		[Theory]
		[InlineData(null, 0)]
		[InlineData("", 0)]
		[InlineData(" 4x 17 ,, 5 ,6x", 1)]      // pairs without quantity and id are skipped
		public void FromDescriptionSkipsIncompletePairs(string text, int count)
		{
			// Of the comma-separated pieces of " 4x 17 ,, 5 ,6x", only " 4x 17 " has both a
			// quantity and an id, which gives 17 → 4.
			Dictionary<int, uint> result = PackageOption.FromDescription(text);
			Assert.Equal(count, result.Count);
			if (count == 1)
				Assert.Equal(4u, result[17]);
		}

		[Theory]
		[InlineData("2x abc", typeof(FormatException))]
		[InlineData("2x 17, 3x 17", typeof(ArgumentException))]
		public void FromDescriptionRejectsBadText(string text, Type error)
		{
			Assert.Throws(error, () => PackageOption.FromDescription(text));
		}
	}
}
