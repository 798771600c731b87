namespace ModelInterface
{
    /// <summary>
    /// Colors available for node/curve coloring.
    /// </summary>
    public enum EViewColor
    {
        /// <summary>
        /// Black.
        /// </summary>
        Black,

        /// <summary>
        /// Sepia.
        /// </summary>
        Sepia,

        /// <summary>
        /// Dark red.
        /// </summary>
        Darkred,

        /// <summary>
        /// Maroon.
        /// </summary>
        Maroon,

        /// <summary>
        /// Red.
        /// </summary>
        Red,

        /// <summary>
        /// Dark green.
        /// </summary>
        Darkestgreen,

        /// <summary>
        /// Dark olive green.
        /// </summary>
        Darkolivegreen,

        /// <summary>
        /// Brown.
        /// </summary>
        Brown,

        /// <summary>
        /// Sienna.
        /// </summary>
        Sienna,

        /// <summary>
        /// Orange red.
        /// </summary>
        Orangered,

        /// <summary>
        /// Green.
        /// </summary>
        Green,

        /// <summary>
        /// Fern green.
        /// </summary>
        Ferngreen,

        /// <summary>
        /// Olive.
        /// </summary>
        Olive,

        /// <summary>
        /// Dark goldenrod.
        /// </summary>
        Darkgoldenrod,

        /// <summary>
        /// Orange.
        /// </summary>
        Orange,

        /// <summary>
        /// Lime green.
        /// </summary>
        Limegreen,

        /// <summary>
        /// Yellow lime green.
        /// </summary>
        Yellowlimegreen,

        /// <summary>
        /// Avocado.
        /// </summary>
        Avocado,

        /// <summary>
        /// Olive yellow.
        /// </summary>
        Oliveyellow,

        /// <summary>
        /// Gold.
        /// </summary>
        Gold,

        /// <summary>
        /// Lime.
        /// </summary>
        Lime,

        /// <summary>
        /// Bright lime.
        /// </summary>
        Brightlime,

        /// <summary>
        /// Chartreuse.
        /// </summary>
        Chartreuse,

        /// <summary>
        /// Bright chartreuse.
        /// </summary>
        Brightchartreuse,

        /// <summary>
        /// Yellow.
        /// </summary>
        Yellow,

        /// <summary>
        /// Midnight blue.
        /// </summary>
        Midnightblue,

        /// <summary>
        /// Eggplant.
        /// </summary>
        Eggplant,

        /// <summary>
        /// Dark raspberry.
        /// </summary>
        Darkraspberry,

        /// <summary>
        /// Raspberry.
        /// </summary>
        Raspberry,

        /// <summary>
        /// Crimson.
        /// </summary>
        Crimson,

        /// <summary>
        /// Dark slate gray.
        /// </summary>
        Darkslategray,

        /// <summary>
        /// Dark gray.
        /// </summary>
        Darkgray,

        /// <summary>
        /// Camouflage green.
        /// </summary>
        Camouflagegreen,

        /// <summary>
        /// Firebrick.
        /// </summary>
        Firebrick,

        /// <summary>
        /// Tomato.
        /// </summary>
        Tomato,

        /// <summary>
        /// Pine green.
        /// </summary>
        Pinegreen,

        /// <summary>
        /// Forest green.
        /// </summary>
        Forestgreen,

        /// <summary>
        /// Pale olive.
        /// </summary>
        Paleolive,

        /// <summary>
        /// Peru.
        /// </summary>
        Peru,

        /// <summary>
        /// Coral.
        /// </summary>
        Coral,

        /// <summary>
        /// Dark pastel green.
        /// </summary>
        Darkpastelgreen,

        /// <summary>
        /// Pale lime green.
        /// </summary>
        Palelimegreen,

        /// <summary>
        /// Yellow green.
        /// </summary>
        Yellowgreen,

        /// <summary>
        /// Old gold.
        /// </summary>
        Oldgold,

        /// <summary>
        /// Goldenrod.
        /// </summary>
        Goldenrod,

        /// <summary>
        /// Blue lime.
        /// </summary>
        Bluelime,

        /// <summary>
        /// pale lime.
        /// </summary>
        Palelime,

        /// <summary>
        /// Pale bright green.
        /// </summary>
        Palebrightgreen,

        /// <summary>
        /// Green yellow.
        /// </summary>
        Greenyellow,

        /// <summary>
        /// Note yellow.
        /// </summary>
        Noteyellow,

        /// <summary>
        /// Dark blue.
        /// </summary>
        Darkblue,

        /// <summary>
        /// Indigo.
        /// </summary>
        Indigo,

        /// <summary>
        /// Purple.
        /// </summary>
        Purple,

        /// <summary>
        /// Medium violet red.
        /// </summary>
        Mediumvioletred,

        /// <summary>
        /// Deep pink.
        /// </summary>
        Deeppink,

        /// <summary>
        /// Dark cerulean.
        /// </summary>
        Darkcerulean,

        /// <summary>
        /// Dark slate blue.
        /// </summary>
        Darkslateblue,

        /// <summary>
        /// Pale purple.
        /// </summary>
        Palepurple,

        /// <summary>
        /// Mauve.
        /// </summary>
        Mauve,

        /// <summary>
        /// Cerise.
        /// </summary>
        Cerise,

        /// <summary>
        /// Dark cyan.
        /// </summary>
        Darkcyan,

        /// <summary>
        /// Viridian.
        /// </summary>
        Viridian,

        /// <summary>
        /// Gray.
        /// </summary>
        Gray,

        /// <summary>
        /// Rosy brown.
        /// </summary>
        Rosybrown,

        /// <summary>
        /// Light salmon.
        /// </summary>
        Lightsalmon,

        /// <summary>
        /// Jade.
        /// </summary>
        Jade,

        /// <summary>
        /// Sea green.
        /// </summary>
        Seagreen,

        /// <summary>
        /// Dark sea green.
        /// </summary>
        Darkseagreen,

        /// <summary>
        /// Dark khaki.
        /// </summary>
        Darkkhaki,

        /// <summary>
        /// Sandy brown.
        /// </summary>
        Sandybrown,

        /// <summary>
        /// Spring green.
        /// </summary>
        Springgreen,

        /// <summary>
        /// Light spring green.
        /// </summary>
        Lightspringgreen,

        /// <summary>
        /// Light green.
        /// </summary>
        Lightgreen,

        /// <summary>
        /// Tea green.
        /// </summary>
        Teagreen,

        /// <summary>
        /// Pale yellow.
        /// </summary>
        Paleyellow,

        /// <summary>
        /// Medium blue.
        /// </summary>
        Mediumblue,

        /// <summary>
        /// Blue indigo.
        /// </summary>
        Blueindigo,

        /// <summary>
        /// Dark violet.
        /// </summary>
        Darkviolet,

        /// <summary>
        /// Violet eggplant.
        /// </summary>
        Violeteggplant,

        /// <summary>
        /// Fuchsia.
        /// </summary>
        Fuchsia,

        /// <summary>
        /// Cobalt.
        /// </summary>
        Cobalt,

        /// <summary>
        /// Pale blue purple.
        /// </summary>
        Palebluepurple,

        /// <summary>
        /// Medium purple.
        /// </summary>
        Mediumpurple,

        /// <summary>
        /// Orchid.
        /// </summary>
        Orchid,

        /// <summary>
        /// Pink cerise.
        /// </summary>
        Pinkcerise,

        /// <summary>
        /// Cerulean.
        /// </summary>
        Cerulean,

        /// <summary>
        /// Steel blue.
        /// </summary>
        Steelblue,

        /// <summary>
        /// Slate blue.
        /// </summary>
        Slateblue,

        /// <summary>
        /// Plum.
        /// </summary>
        Plum,

        /// <summary>
        /// Red pink.
        /// </summary>
        Redpink,

        /// <summary>
        /// Dark turquoise.
        /// </summary>
        Darkturquoise,

        /// <summary>
        /// Medium turquoise.
        /// </summary>
        Mediumturquoise,

        /// <summary>
        /// Medium aquamarine.
        /// </summary>
        Mediumaquamarine,

        /// <summary>
        /// Silver.
        /// </summary>
        Silver,

        /// <summary>
        /// Pale red violet.
        /// </summary>
        Paleredviolet,

        /// <summary>
        /// Medium spring green.
        /// </summary>
        Mediumspringgreen,

        /// <summary>
        /// Turquoise.
        /// </summary>
        Turquoise,

        /// <summary>
        /// Aquamarine.
        /// </summary>
        Aquamarine,

        /// <summary>
        /// Mint cream.
        /// </summary>
        Mintcream,

        /// <summary>
        /// Lemon chiffon.
        /// </summary>
        Lemonchiffon,

        /// <summary>
        /// Blue.
        /// </summary>
        Blue,

        /// <summary>
        /// Persian blue.
        /// </summary>
        Persianblue,

        /// <summary>
        /// Violet.
        /// </summary>
        Violet,

        /// <summary>
        /// Bright violet.
        /// </summary>
        Brightviolet,

        /// <summary>
        /// Magenta.
        /// </summary>
        Magenta,

        /// <summary>
        /// Bright cobalt.
        /// </summary>
        Brightcobalt,

        /// <summary>
        /// Pale cobalt.
        /// </summary>
        Palecobalt,

        /// <summary>
        /// Blue violet.
        /// </summary>
        Blueviolet,

        /// <summary>
        /// Medium orchid.
        /// </summary>
        Mediumorchid,

        /// <summary>
        /// Hot pink.
        /// </summary>
        Hotpink,

        /// <summary>
        /// Dodger blue.
        /// </summary>
        Dodgerblue,

        /// <summary>
        /// Royal blue.
        /// </summary>
        Royalblue,

        /// <summary>
        /// Medium slate blue.
        /// </summary>
        Mediumslateblue,

        /// <summary>
        /// Wisteria.
        /// </summary>
        Wisteria,

        /// <summary>
        /// Pink.
        /// </summary>
        Pink,

        /// <summary>
        /// Deep sky blue.
        /// </summary>
        Deepskyblue,

        /// <summary>
        /// Sky blue.
        /// </summary>
        Skyblue,

        /// <summary>
        /// Pale sky blue.
        /// </summary>
        Paleskyblue,

        /// <summary>
        /// Thistle.
        /// </summary>
        Thistle,

        /// <summary>
        /// Pale pink.
        /// </summary>
        Palepink,

        /// <summary>
        /// Cyan.
        /// </summary>
        Cyan,

        /// <summary>
        /// Bright turquoise.
        /// </summary>
        Brightturquoise,

        /// <summary>
        /// Pale blue.
        /// </summary>
        Paleblue,

        /// <summary>
        /// Powder blue.
        /// </summary>
        Powderblue,

        /// <summary>
        /// White.
        /// </summary>
        White,

        /// <summary>
        /// 10% gray.
        /// </summary>
        Gray10,

        /// <summary>
        /// 20% gray.
        /// </summary>
        Gray20,

        /// <summary>
        /// 30% gray.
        /// </summary>
        Gray30,

        /// <summary>
        /// 40% gray.
        /// </summary>
        Gray40,

        /// <summary>
        /// 50% gray.
        /// </summary>
        Gray50,

        /// <summary>
        /// 60% gray.
        /// </summary>
        Gray60,

        /// <summary>
        /// 70% gray.
        /// </summary>
        Gray70,

        /// <summary>
        /// 80% gray.
        /// </summary>
        Gray80,

        /// <summary>
        /// 90% gray.
        /// </summary>
        Gray90,

        /// <summary>
        /// 100% gray.
        /// </summary>
        Gray100,

        /// <summary>
        /// 110% gray.
        /// </summary>
        Gray110,

        /// <summary>
        /// 120% gray.
        /// </summary>
        Gray120,

        /// <summary>
        /// 130% gray.
        /// </summary>
        Gray130,

        /// <summary>
        /// 140% gray.
        /// </summary>
        Gray140,

        /// <summary>
        /// 150% gray.
        /// </summary>
        Gray150
    }
}
