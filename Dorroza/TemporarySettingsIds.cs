/*
 * Holds 27 fixed GUIDs under descriptive names, so other code can refer to these records by name
 * instead of repeating literal strings. By name they fall into screens, two items, a surcharge,
 * one modifier group and a set of modifier codes. Each field is set by a static initializer, and
 * these run in declaration order no later than the first access of any field. Every string here is
 * distinct, so no two names share a value.
 */
using System;

namespace Dorroza
{
    public static class TemporarySettingsIds
    {
        /// <summary>
        /// Guid.Parse throws FormatException on a malformed string. In a static initializer that
        /// surfaces as a TypeInitializationException on first use, and the whole class becomes
        /// unusable, not just the one field.
        /// </summary>
        public static Guid MyFunctionsScreen = Guid.Parse("bc21323a-11bf-11ed-861d-0242ac120002");
        public static Guid AdvancedFunctionsScreen = Guid.Parse("bc2134f6-11bf-11ed-861d-0242ac120002");
        public static Guid ReportingScreen = Guid.Parse("bc2135fa-11bf-11ed-861d-0242ac120002");
        public static Guid ConfigurationScreen = Guid.Parse("bc21373a-11bf-11ed-861d-0242ac120002");
        public static Guid LimitedServiceScreen = Guid.Parse("bc213870-11bf-11ed-861d-0242ac120002");
        public static Guid TableMapScreen = Guid.Parse("f66349d8-11bf-11ed-861d-0242ac120002");
        public static Guid ExpediterScreen = Guid.Parse("f167382c-1eb2-11ed-861d-0242ac120002");
        public static Guid ProductionScreen = Guid.Parse("76145bc4-11c8-11ed-861d-0242ac120002");
        public static Guid FullServiceScreen = Guid.Parse("ab30f2a2-765d-4d34-a843-1419b1a66157");
        public static Guid HandheldScreen = Guid.Parse("fe88d00a-1e3b-11ed-861d-0242ac120002");
        public static Guid HamburgerItem = Guid.Parse("083d38b9-2075-4865-8b4f-d749ee79395e");
        public static Guid HamburgerSurcharge = Guid.Parse("90d7b0c4-11e5-11ed-861d-0242ac120002");
        public static Guid TomatosItem = Guid.Parse("e05dbea8-126d-11ed-861d-0242ac120002");
        public static Guid OnionsItem = Guid.Parse("e3e21c40-126d-11ed-861d-0242ac120002");
        public static Guid AllModifierGroup = Guid.Parse("80f8da4a-1279-11ed-861d-0242ac120002");
        /// <summary>
        /// Guid.Parse ignores hex case, so these upper-case strings parse the same way as the
        /// lower-case ones above. Compare the Guid values rather than their strings, because
        /// ToString always produces lower case.
        /// </summary>
        public static Guid ModifierCodeGrilled = Guid.Parse("8FFDCEFE-02C5-487F-A651-0CB2F331A06E");
        public static Guid ModifierCodeNo = Guid.Parse("1BC3FB2A-3D5B-433A-B590-5E63634CC6C6");
        public static Guid ModifierCodeExtra = Guid.Parse("FBAE5374-CB7C-4874-87BE-D1EE8DAFAEE5");
        public static Guid ModifierCodeSide = Guid.Parse("357E0738-D1D3-4374-A2A2-0BBC920EFCD5");
        public static Guid ModifierCodeLight = Guid.Parse("5723B02A-B99D-484F-A077-3D021F78C6B9");
        public static Guid ModifierCodeHeavy = Guid.Parse("D8B25DD3-974E-4A66-AD9E-F7DEDDE47235");
        public static Guid ModifierCodeOnly = Guid.Parse("45C526FD-CC6B-439C-B5DF-75D1D68E97C0");
        public static Guid ModifierCodeQuarter = Guid.Parse("323E9C99-378B-42D1-BF42-239C37416DD2");
        public static Guid ModifierCodeAdd = Guid.Parse("04646DAA-C8FA-4E38-A803-2E82A7A2794B");
        public static Guid ModifierCodeOnSide = Guid.Parse("506DB8EE-61FC-4F21-BE26-259F96408ED1");
        public static Guid ModifierCode2x = Guid.Parse("9684A469-7AA1-4D9D-A1BC-FD5EB5167834");
        public static Guid ModifierCodeComment = Guid.Parse("F3C283A2-0D68-4EF2-BCB7-A8310E71EFC6");
    }
}
