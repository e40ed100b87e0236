// Assembly attributes that the csproj does not generate. The product code and GUID mark this
// assembly as licensed for RuntimeLicenseProvider.FindLicensedType and AboutForm.GetProductCodes;
// the GUID is AboutForm.ProductGuid, and "SE" is the code the About box falls back to.
[assembly: C1.Util.Licensing.C1ProductInfo("SE", "724e8a91-af12-4a3b-9aeb-ef89612e692e")]
