/*
 * Builds one theme's color palette and exposes it as named WPF Color properties. A ThemeInfo is
 * created with a ThemeType, and LoadResource must run before the properties are read; until then
 * each property holds default(Color). LoadResource works in two stages. First, a switch on the
 * theme parses hex literals with ColorConverter into the private swatch fields. Then a fixed
 * mapping copies chosen swatches into the public properties. That mapping is the same for every
 * theme, so themes differ only in which literal each swatch gets, and several properties share one
 * swatch.
 */
using System.Windows.Media;

namespace PelneZa
{
    /// <summary>
    /// Each instance has its own swatch fields and properties, so objects of different theme types
    /// can coexist without affecting each other. Color is a struct, so each property holds a copy
    /// of its swatch taken when LoadResource ran. Assigning a swatch later would not change any
    /// property until the mapping runs again.
    /// </summary>
    public class ThemeInfo
    {
        /// <summary>
        /// Backs ThemeName. Because the field is readonly, only a field initializer or a
        /// constructor can give it a value. LoadResource never touches it, so whatever ThemeName
        /// returns is fixed from construction on.
        /// </summary>
        private readonly string name;
        /// <summary>
        /// Set once by the constructor and read by LoadResource through the ThemeType property.
        /// Because it is readonly, every call to LoadResource on one instance takes the same switch
        /// branch and produces the same colors, so repeated calls are harmless.
        /// </summary>
        private readonly ThemeType themeType;
        /// <summary>
        /// The swatch fields are the raw palette that LoadResource fills before the mapping copies
        /// them into properties. They cannot be readonly because they are assigned outside the
        /// constructor. swatch1 feeds PrimaryBrush, and in each of the four theme cases it receives
        /// the same literal as swatch3.
        /// </summary>
        private Color swatch1;
        /// <summary>
        /// Parsed from the color local rather than an inline literal, so it is opaque white in all
        /// four cases. Its only reader in the mapping is LineGray4, which therefore never changes
        /// with the theme.
        /// </summary>
        private Color swatch2;
        /// <summary>
        /// Feeds PrimaryBrush1. It receives the same literal as swatch1 in each case, so
        /// PrimaryBrush and PrimaryBrush1 end up equal. If one of the two literals is edited in a
        /// case without the other, the two properties diverge for that theme only.
        /// </summary>
        private Color swatch3;
        /// <summary>
        /// One of the most widely read swatches: FrmGray2, BtnDefaultBackgound1 and all four
        /// BorderBrush1 properties copy it. Changing its literal recolors the first button set's
        /// default face and every border state at once. The Blue and Yellow cases share its value;
        /// Red and Green each use their own.
        /// </summary>
        private Color swatch4;
        /// <summary>
        /// Read by FrmRed, LineGray2, BtnDefaultForeground10, BtnHoverForeground10 and
        /// BtnPressBackgound10, so these five always match. Each theme gives it a different opaque
        /// literal. In the Yellow case it holds swatch1's RGB with an explicit FF alpha, so there
        /// FrmRed equals PrimaryBrush.
        /// </summary>
        private Color swatch5;
        /// <summary>
        /// Feeds SbrGray3. The Red, Blue and Yellow cases assign the same literal, so only the
        /// Green case changes this swatch.
        /// </summary>
        private Color swatch6;
        /// <summary>
        /// Feeds FrmGray1 and BtnDisabledBackgound1. Like swatch6 and swatch8, only the Green case
        /// gives it a different literal from the other three themes.
        /// </summary>
        private Color swatch7;
        /// <summary>
        /// Feeds FrmGray4, and changes only in the Green case.
        /// </summary>
        private Color swatch8;
        /// <summary>
        /// swatch9 through swatch28 get identical literals in all four cases. So every property fed
        /// only from that range looks the same under every theme: FrmWhite, FrmBlack, FrmBlack1,
        /// FrmGray3, SbrGray1, SbrGray2, every Txt property except TxtOrange, InpGray1, both Bor
        /// properties, both Tag properties and SpfGray4. swatch9 itself feeds FrmGray3.
        /// </summary>
        private Color swatch9;
        /// <summary>
        /// Shared by FrmBlack and SpfGray4, so those two properties always carry the same Color.
        /// </summary>
        private Color swatch10;
        private Color swatch11;
        private Color swatch12;
        /// <summary>
        /// Shared by InpGray1 and TagGray. Editing this one literal recolors both.
        /// </summary>
        private Color swatch13;
        /// <summary>
        /// Opaque white. It is TxtWhite and the foreground for all four states of the first button
        /// set, so that set's text color never varies with state.
        /// </summary>
        private Color swatch14;
        private Color swatch15;
        private Color swatch16;
        private Color swatch17;
        private Color swatch18;
        /// <summary>
        /// Read by BorGray2 and as the pressed foreground of button sets 8, 9 and 10. A change here
        /// touches both borders and pressed text.
        /// </summary>
        private Color swatch19;
        private Color swatch20;
        private Color swatch21;
        private Color swatch22;
        private Color swatch23;
        private Color swatch24;
        private Color swatch25;
        private Color swatch26;
        private Color swatch27;
        private Color swatch28;
        private Color swatch29;
        /// <summary>
        /// Feeds LineGray1, and its literal varies by theme. Red uses alpha 99 (153 of 255, about
        /// 60% opacity), Blue and Yellow share one 33-alpha value (51 of 255, about 20%), and Green
        /// has its own 33-alpha value.
        /// </summary>
        private Color swatch30;
        private Color swatch31;
        private Color swatch32;
        private Color swatch33;
        private Color swatch34;
        private Color swatch35;
        /// <summary>
        /// Feeds SpfOrange. It carries the same semi-transparent literal in all four cases.
        /// </summary>
        private Color swatch36;
        /// <summary>
        /// Feeds TxtOrange. Its literal is the same in every case, so TxtOrange is
        /// theme-independent even though it sits outside the swatch9–swatch28 range.
        /// </summary>
        private Color swatch37;
        private Color swatch38;
        private Color swatch39;
        /// <summary>
        /// Feeds SpfWhite. Each literal has a 33 alpha (about 20% opacity). In the Blue and Green
        /// cases its RGB equals swatch1's, so SpfWhite is PrimaryBrush at roughly one-fifth
        /// opacity.
        /// </summary>
        private Color swatch40;
        private Color swatch41;
        private Color swatch42;
        private Color swatch43;
        /// <summary>
        /// Feeds SpfGolde. In the Red case it gets the same literal as swatch40, so SpfWhite and
        /// SpfGolde are equal there. Blue, Yellow and Green share a different literal.
        /// </summary>
        private Color swatch44;
        private Color swatch45;
        private Color swatch46;
        private Color swatch47;
        private Color swatch48;
        /// <summary>
        /// Feeds BtnDefaultBorderBrush10, the only border in set 10 whose source varies by theme.
        /// Blue and Green assign it the same literal.
        /// </summary>
        private Color swatch49;
        private Color swatch50;
        private Color swatch51;
        private Color swatch52;
        /// <summary>
        /// Feeds SpfGray1. The Red case assigns a slightly different literal from the one shared by
        /// the other three themes.
        /// </summary>
        private Color swatch53;
        private Color swatch54;
        private Color swatch55;
        private Color swatch56;
        private Color swatch57;
        private Color swatch58;
        private Color swatch59;
        private Color swatch60;
        private Color swatch61;
        /// <summary>
        /// Feeds SpfGray3. As with swatch53, Red differs and the other three themes share one
        /// value.
        /// </summary>
        private Color swatch62;
        private Color swatch63;
        private Color swatch64;
        private Color swatch65;
        /// <summary>
        /// Feeds BtnHoverForeground8, the only theme-dependent color in button set 8. It gets a
        /// different literal in each of the four cases.
        /// </summary>
        private Color swatch66;
        private Color swatch67;
        private Color swatch68;
        private Color swatch69;
        private Color swatch70;
        private Color swatch71;
        private Color swatch72;
        /// <summary>
        /// Feeds SpfGray5. It, swatch74 (SpfGray2) and swatch80 (SpfGray6) get identical literals
        /// in every case.
        /// </summary>
        private Color swatch73;
        private Color swatch74;
        private Color swatch75;
        private Color swatch76;
        private Color swatch77;
        private Color swatch78;
        private Color swatch79;
        private Color swatch80;
        private Color swatch81;
        private Color swatch82;
        private Color swatch83;
        private Color swatch84;
        private Color swatch85;
        private Color swatch86;
        private Color swatch87;
        private Color swatch88;
        private Color swatch89;
        private Color swatch90;
        private Color swatch91;
        private Color swatch92;
        private Color swatch93;
        private Color swatch94;
        private Color swatch95;
        private Color swatch96;
        private Color swatch97;
        private Color swatch98;
        private Color swatch99;
        private Color swatch100;
        private Color swatch101;
        private Color swatch102;
        private Color swatch103;
        private Color swatch104;
        private Color swatch105;
        private Color swatch106;
        private Color swatch107;
        private Color swatch108;
        private Color swatch109;
        private Color swatch110;
        private Color swatch111;
        private Color swatch112;
        /// <summary>
        /// Shared by the disabled foreground and disabled border of button sets 2 through 10, and
        /// identical in all four cases. Disabled text and outlines in those sets therefore match
        /// each other and every theme.
        /// </summary>
        private Color swatch113;
        private Color swatch114;
        private Color swatch115;
        /// <summary>
        /// Hover background of the first button set. Its literal has alpha 93 (147 of 255, about
        /// 58% opacity), so whatever is behind the button shows through on hover.
        /// </summary>
        private Color swatch116;
        /// <summary>
        /// Pressed background of the first button set, with alpha 8E (142 of 255, about 56%). It is
        /// slightly more transparent than the hover color in swatch116.
        /// </summary>
        private Color swatch117;
        private Color swatch118;
        /// <summary>
        /// Default and disabled background of button set 2, so a disabled set-2 button keeps its
        /// default face and only its text and border change.
        /// </summary>
        private Color swatch119;
        /// <summary>
        /// swatch120 to swatch122 are the only theme-dependent swatches in button set 2. Each case
        /// gives them its own literals, feeding the default border, the foregrounds, the pressed
        /// background and the hover face.
        /// </summary>
        private Color swatch120;
        private Color swatch121;
        private Color swatch122;
        /// <summary>
        /// swatch123 through swatch158 get identical literals in all four cases. Button sets 3 to 7
        /// and set 9 draw only on this range plus swatch19 and swatch113, so they look the same in
        /// every theme. swatch123 itself also serves as set 2's pressed border.
        /// </summary>
        private Color swatch123;
        private Color swatch124;
        private Color swatch125;
        private Color swatch126;
        private Color swatch127;
        private Color swatch128;
        private Color swatch129;
        private Color swatch130;
        private Color swatch131;
        private Color swatch132;
        private Color swatch133;
        private Color swatch134;
        private Color swatch135;
        private Color swatch136;
        private Color swatch137;
        private Color swatch138;
        private Color swatch139;
        private Color swatch140;
        private Color swatch141;
        private Color swatch142;
        private Color swatch143;
        private Color swatch144;
        private Color swatch145;
        private Color swatch146;
        private Color swatch147;
        private Color swatch148;
        private Color swatch149;
        private Color swatch150;
        /// <summary>
        /// Feeds LineGray3, which therefore does not vary with theme.
        /// </summary>
        private Color swatch151;
        /// <summary>
        /// Feeds the default and disabled backgrounds and the pressed border of button set 10.
        /// </summary>
        private Color swatch152;
        private Color swatch153;
        private Color swatch154;
        private Color swatch155;
        private Color swatch156;
        private Color swatch157;
        private Color swatch158;

        /// <summary>
        /// Stores only the theme type; no colors are parsed here. A new instance reports
        /// default(Color) from every color property, and the cost of the 158 ColorConverter calls
        /// falls on LoadResource instead.
        /// </summary>
        public ThemeInfo(ThemeType themeType)
        {
            this.themeType = themeType;

        }

        /// <summary>
        /// Returns the name field as is; nothing in LoadResource writes it.
        /// </summary>
        public string ThemeName => name;
        /// <summary>
        /// Returns the value passed to the constructor. LoadResource switches on this property to
        /// choose the literal set.
        /// </summary>
        public ThemeType ThemeType => themeType;

        /// <summary>
        /// All color properties below have private setters, so only code in this class writes them,
        /// and the only writer shown is LoadResource's mapping. PrimaryBrush takes swatch1.
        /// </summary>
        public Color PrimaryBrush { get; private set; }
        /// <summary>
        /// Takes swatch3, which holds the same literal as swatch1 in each case. After LoadResource
        /// the two primary properties are equal under every handled theme.
        /// </summary>
        public Color PrimaryBrush1 { get; private set; }

        /// <summary>
        /// Among the Frm properties, only FrmRed (swatch5) and FrmGray2 (swatch4) change across all
        /// themes. FrmGray1 and FrmGray4 change only in Green. FrmWhite, FrmBlack, FrmBlack1 and
        /// FrmGray3 stay fixed in every theme.
        /// </summary>
        public Color FrmWhite { get; private set; }
        public Color FrmRed { get; private set; }
        public Color FrmBlack { get; private set; }
        public Color FrmBlack1 { get; private set; }
        public Color FrmGray1 { get; private set; }
        public Color FrmGray2 { get; private set; }
        public Color FrmGray3 { get; private set; }
        public Color FrmGray4 { get; private set; }
        /// <summary>
        /// SbrGray1 and SbrGray2 are fixed in every theme. SbrGray3 comes from swatch6, so only the
        /// Green theme gives it a different color.
        /// </summary>
        public Color SbrGray1 { get; private set; }
        public Color SbrGray2 { get; private set; }
        public Color SbrGray3 { get; private set; }
        /// <summary>
        /// Every Txt property reads a swatch whose literal is identical across the four cases, so
        /// text colors never change with the theme.
        /// </summary>
        public Color TxtWhite { get; private set; }
        public Color TxtBlack { get; private set; }
        public Color TxtOrange { get; private set; }
        public Color TxtGray1 { get; private set; }
        public Color TxtGray2 { get; private set; }
        public Color TxtGray3 { get; private set; }
        public Color TxtGray4 { get; private set; }
        /// <summary>
        /// Reads swatch13, the same source as TagGray, so the two are always equal.
        /// </summary>
        public Color InpGray1 { get; private set; }
        /// <summary>
        /// Both border properties read theme-independent swatches. BorGray2 shares swatch19 with
        /// the pressed foreground of sets 8 to 10.
        /// </summary>
        public Color BorGray1 { get; private set; }
        public Color BorGray2 { get; private set; }
        /// <summary>
        /// LineGray1 is the only Line property that varies with every theme. LineGray2 shares
        /// swatch5 with FrmRed. LineGray3 and LineGray4 stay fixed, and LineGray4 is always opaque
        /// white.
        /// </summary>
        public Color LineGray1 { get; private set; }
        public Color LineGray2 { get; private set; }
        public Color LineGray3 { get; private set; }
        public Color LineGray4 { get; private set; }
        /// <summary>
        /// TagGray duplicates InpGray1. TagBlack reads swatch22, which is the same in all themes.
        /// </summary>
        public Color TagGray { get; private set; }
        public Color TagBlack { get; private set; }
        /// <summary>
        /// SpfWhite, SpfGolde, SpfGray1 and SpfGray3 vary by theme. SpfOrange, SpfGray2, SpfGray4,
        /// SpfGray5 and SpfGray6 do not. SpfGray4 mirrors FrmBlack.
        /// </summary>
        public Color SpfWhite { get; private set; }
        public Color SpfOrange { get; private set; }
        public Color SpfGolde { get; private set; }
        public Color SpfGray1 { get; private set; }
        public Color SpfGray2 { get; private set; }
        public Color SpfGray3 { get; private set; }
        public Color SpfGray4 { get; private set; }
        public Color SpfGray5 { get; private set; }
        public Color SpfGray6 { get; private set; }
        /// <summary>
        /// Ten numbered button sets follow, each with twelve properties: a background, foreground
        /// and border for the default, hover, pressed and disabled states. Set 1 is the only set
        /// whose disabled background differs from its default background and whose disabled
        /// foreground is not swatch113.
        /// </summary>
        public Color BtnDefaultBackgound1 { get; private set; }
        public Color BtnDefaultForeground1 { get; private set; }
        public Color BtnDefaultBorderBrush1 { get; private set; }
        public Color BtnHoverBackgound1 { get; private set; }
        public Color BtnHoverForeground1 { get; private set; }
        public Color BtnHoverBorderBrush1 { get; private set; }
        public Color BtnPressBackgound1 { get; private set; }
        public Color BtnPressForeground1 { get; private set; }
        public Color BtnPressBorderBrush1 { get; private set; }
        public Color BtnDisabledBackgound1 { get; private set; }
        public Color BtnDisabledForeground1 { get; private set; }
        public Color BtnDisabledBorderBrush1 { get; private set; }
        /// <summary>
        /// Set 2 draws its hover, pressed and foreground colors from swatch120 to swatch122, which
        /// vary by theme. Its pressed background and pressed foreground both read swatch121.
        /// </summary>
        public Color BtnDefaultBackgound2 { get; private set; }
        public Color BtnDefaultForeground2 { get; private set; }
        public Color BtnDefaultBorderBrush2 { get; private set; }
        public Color BtnHoverBackgound2 { get; private set; }
        public Color BtnHoverForeground2 { get; private set; }
        public Color BtnHoverBorderBrush2 { get; private set; }
        public Color BtnPressBackgound2 { get; private set; }
        public Color BtnPressForeground2 { get; private set; }
        public Color BtnPressBorderBrush2 { get; private set; }
        public Color BtnDisabledBackgound2 { get; private set; }
        public Color BtnDisabledForeground2 { get; private set; }
        public Color BtnDisabledBorderBrush2 { get; private set; }
        /// <summary>
        /// Set 3 uses only swatch113 and swatch123 to swatch126, all theme-independent. Its hover
        /// background and hover border are the same swatch.
        /// </summary>
        public Color BtnDefaultBackgound3 { get; private set; }
        public Color BtnDefaultForeground3 { get; private set; }
        public Color BtnDefaultBorderBrush3 { get; private set; }
        public Color BtnHoverBackgound3 { get; private set; }
        public Color BtnHoverForeground3 { get; private set; }
        public Color BtnHoverBorderBrush3 { get; private set; }
        public Color BtnPressBackgound3 { get; private set; }
        public Color BtnPressForeground3 { get; private set; }
        public Color BtnPressBorderBrush3 { get; private set; }
        public Color BtnDisabledBackgound3 { get; private set; }
        public Color BtnDisabledForeground3 { get; private set; }
        public Color BtnDisabledBorderBrush3 { get; private set; }
        /// <summary>
        /// Set 4 uses swatch113 and swatch127 to swatch130, so it is the same in every theme. Hover
        /// background equals hover border, and the pressed background equals the foreground.
        /// </summary>
        public Color BtnDefaultBackgound4 { get; private set; }
        public Color BtnDefaultForeground4 { get; private set; }
        public Color BtnDefaultBorderBrush4 { get; private set; }
        public Color BtnHoverBackgound4 { get; private set; }
        public Color BtnHoverForeground4 { get; private set; }
        public Color BtnHoverBorderBrush4 { get; private set; }
        public Color BtnPressBackgound4 { get; private set; }
        public Color BtnPressForeground4 { get; private set; }
        public Color BtnPressBorderBrush4 { get; private set; }
        public Color BtnDisabledBackgound4 { get; private set; }
        public Color BtnDisabledForeground4 { get; private set; }
        public Color BtnDisabledBorderBrush4 { get; private set; }
        /// <summary>
        /// In set 5, the hover and pressed states read exactly the same swatches for background,
        /// foreground and border. The two states are therefore indistinguishable. Set 5 also shares
        /// its default background, swatch134, with set 6.
        /// </summary>
        public Color BtnDefaultBackgound5 { get; private set; }
        public Color BtnDefaultForeground5 { get; private set; }
        public Color BtnDefaultBorderBrush5 { get; private set; }
        public Color BtnHoverBackgound5 { get; private set; }
        public Color BtnHoverForeground5 { get; private set; }
        public Color BtnHoverBorderBrush5 { get; private set; }
        public Color BtnPressBackgound5 { get; private set; }
        public Color BtnPressForeground5 { get; private set; }
        public Color BtnPressBorderBrush5 { get; private set; }
        public Color BtnDisabledBackgound5 { get; private set; }
        public Color BtnDisabledForeground5 { get; private set; }
        public Color BtnDisabledBorderBrush5 { get; private set; }
        /// <summary>
        /// Set 6 uses theme-independent swatches only. Its foreground changes from swatch138 in the
        /// default state to swatch137 on hover and press.
        /// </summary>
        public Color BtnDefaultBackgound6 { get; private set; }
        public Color BtnDefaultForeground6 { get; private set; }
        public Color BtnDefaultBorderBrush6 { get; private set; }
        public Color BtnHoverBackgound6 { get; private set; }
        public Color BtnHoverForeground6 { get; private set; }
        public Color BtnHoverBorderBrush6 { get; private set; }
        public Color BtnPressBackgound6 { get; private set; }
        public Color BtnPressForeground6 { get; private set; }
        public Color BtnPressBorderBrush6 { get; private set; }
        public Color BtnDisabledBackgound6 { get; private set; }
        public Color BtnDisabledForeground6 { get; private set; }
        public Color BtnDisabledBorderBrush6 { get; private set; }
        /// <summary>
        /// Set 7 keeps swatch140 as the foreground in the default, hover and pressed states. Only
        /// the background and border move between swatch139 and swatch141.
        /// </summary>
        public Color BtnDefaultBackgound7 { get; private set; }
        public Color BtnDefaultForeground7 { get; private set; }
        public Color BtnDefaultBorderBrush7 { get; private set; }
        public Color BtnHoverBackgound7 { get; private set; }
        public Color BtnHoverForeground7 { get; private set; }
        public Color BtnHoverBorderBrush7 { get; private set; }
        public Color BtnPressBackgound7 { get; private set; }
        public Color BtnPressForeground7 { get; private set; }
        public Color BtnPressBorderBrush7 { get; private set; }
        public Color BtnDisabledBackgound7 { get; private set; }
        public Color BtnDisabledForeground7 { get; private set; }
        public Color BtnDisabledBorderBrush7 { get; private set; }
        /// <summary>
        /// Set 8 is fixed except for its hover foreground, which reads swatch66 and so changes with
        /// the theme. Its pressed foreground is swatch19.
        /// </summary>
        public Color BtnDefaultBackgound8 { get; private set; }
        public Color BtnDefaultForeground8 { get; private set; }
        public Color BtnDefaultBorderBrush8 { get; private set; }
        public Color BtnHoverBackgound8 { get; private set; }
        public Color BtnHoverForeground8 { get; private set; }
        public Color BtnHoverBorderBrush8 { get; private set; }
        public Color BtnPressBackgound8 { get; private set; }
        public Color BtnPressForeground8 { get; private set; }
        public Color BtnPressBorderBrush8 { get; private set; }
        public Color BtnDisabledBackgound8 { get; private set; }
        public Color BtnDisabledForeground8 { get; private set; }
        public Color BtnDisabledBorderBrush8 { get; private set; }
        /// <summary>
        /// Set 9 draws only on theme-independent swatches. Unlike most sets, its hover border,
        /// swatch147, differs from its hover background.
        /// </summary>
        public Color BtnDefaultBackgound9 { get; private set; }
        public Color BtnDefaultForeground9 { get; private set; }
        public Color BtnDefaultBorderBrush9 { get; private set; }
        public Color BtnHoverBackgound9 { get; private set; }
        public Color BtnHoverForeground9 { get; private set; }
        public Color BtnHoverBorderBrush9 { get; private set; }
        public Color BtnPressBackgound9 { get; private set; }
        public Color BtnPressForeground9 { get; private set; }
        public Color BtnPressBorderBrush9 { get; private set; }
        public Color BtnDisabledBackgound9 { get; private set; }
        public Color BtnDisabledForeground9 { get; private set; }
        public Color BtnDisabledBorderBrush9 { get; private set; }
        /// <summary>
        /// Set 10 ties three properties to swatch5 (default and hover foreground, pressed
        /// background) and its default border to swatch49. Both vary by theme, so this set follows
        /// the theme more than any other button set.
        /// </summary>
        public Color BtnDefaultBackgound10 { get; private set; }
        public Color BtnDefaultForeground10 { get; private set; }
        public Color BtnDefaultBorderBrush10 { get; private set; }
        public Color BtnHoverBackgound10 { get; private set; }
        public Color BtnHoverForeground10 { get; private set; }
        public Color BtnHoverBorderBrush10 { get; private set; }
        public Color BtnPressBackgound10 { get; private set; }
        public Color BtnPressForeground10 { get; private set; }
        public Color BtnPressBorderBrush10 { get; private set; }
        public Color BtnDisabledBackgound10 { get; private set; }
        public Color BtnDisabledForeground10 { get; private set; }
        public Color BtnDisabledBorderBrush10 { get; private set; }

        /// <summary>
        /// Fills the swatch fields for the instance's theme, then copies them into every color
        /// property. Calling it again reparses and reassigns the same values, because themeType
        /// cannot change. An unparsable literal would make ConvertFromString throw. The method
        /// would then stop part-way, leaving earlier swatches updated and the properties not
        /// assigned by this call. The properties raise no change notification, so readers must
        /// fetch them after this returns.
        /// </summary>
        public void LoadResource()
        {
            // Used only for swatch2 in each case. Editing this one literal changes swatch2, and
            // with it LineGray4, in all four themes at once.
            string color = "#FFFFFF";
            // Selects one literal table per theme. Every case assigns all of swatch1 to swatch158
            // in the same order, so no swatch keeps a value from an earlier state when a handled
            // theme loads.
            switch (this.ThemeType)
            {
                // Red table. It is the only case whose swatch29 is opaque and whose swatch30,
                // LineGray1's source, uses alpha 99 rather than 33.
                case ThemeType.Red:
                    {
                        // A six-digit literal like this one has no alpha pair, and ColorConverter
                        // treats it as fully opaque (alpha FF). So this is the same Color as
                        // writing FF before the six digits.
                        this.swatch1 = (Color)ColorConverter.ConvertFromString("#DF0054");
                        // Parses the shared color local instead of an inline literal. The result
                        // is opaque white, the same in every case.
                        this.swatch2 = (Color)ColorConverter.ConvertFromString(color);
                        this.swatch3 = (Color)ColorConverter.ConvertFromString("#DF0054");
                        this.swatch4 = (Color)ColorConverter.ConvertFromString("#FF334573");
                        this.swatch5 = (Color)ColorConverter.ConvertFromString("#FFFF1E53");
                        this.swatch6 = (Color)ColorConverter.ConvertFromString("#FF3E4B5B");
                        this.swatch7 = (Color)ColorConverter.ConvertFromString("#FF3C4656");
                        this.swatch8 = (Color)ColorConverter.ConvertFromString("#FF4F5B6F");
                        this.swatch9 = (Color)ColorConverter.ConvertFromString("#FFF8F8FB");
                        this.swatch10 = (Color)ColorConverter.ConvertFromString("#FF060707");
                        this.swatch11 = (Color)ColorConverter.ConvertFromString("#FF42C983");
                        this.swatch12 = (Color)ColorConverter.ConvertFromString("#FFF6F6F8");
                        this.swatch13 = (Color)ColorConverter.ConvertFromString("#FFF0F0F6");
                        this.swatch14 = (Color)ColorConverter.ConvertFromString("#FFFFFFFF");
                        this.swatch15 = (Color)ColorConverter.ConvertFromString("#FFF9F9F9");
                        this.swatch16 = (Color)ColorConverter.ConvertFromString("#FFE5E5E5");
                        this.swatch17 = (Color)ColorConverter.ConvertFromString("#FFEEEEF0");
                        this.swatch18 = (Color)ColorConverter.ConvertFromString("#FF000000");
                        this.swatch19 = (Color)ColorConverter.ConvertFromString("#FFDBDBDB");
                        this.swatch20 = (Color)ColorConverter.ConvertFromString("#FF1E1F21");
                        this.swatch21 = (Color)ColorConverter.ConvertFromString("#FF0E0E0E");
                        this.swatch22 = (Color)ColorConverter.ConvertFromString("#FF353637");
                        this.swatch23 = (Color)ColorConverter.ConvertFromString("#FF2B2B2B");
                        this.swatch24 = (Color)ColorConverter.ConvertFromString("#FF4D4D4D");
                        this.swatch25 = (Color)ColorConverter.ConvertFromString("#FF595959");
                        // Eight-digit literals are read as alpha, red, green, blue. Here 99 hex is
                        // 153, about 60% opacity of white.
                        this.swatch26 = (Color)ColorConverter.ConvertFromString("#99FFFFFF");
                        this.swatch27 = (Color)ColorConverter.ConvertFromString("#FFDADADA");
                        this.swatch28 = (Color)ColorConverter.ConvertFromString("#FFC4C4C4");
                        this.swatch29 = (Color)ColorConverter.ConvertFromString("#FFEBEBED");
                        this.swatch30 = (Color)ColorConverter.ConvertFromString("#99FF1E53");
                        this.swatch31 = (Color)ColorConverter.ConvertFromString("#99E1377E");
                        this.swatch32 = (Color)ColorConverter.ConvertFromString("#FF068AC1");
                        this.swatch33 = (Color)ColorConverter.ConvertFromString("#FF146385");
                        this.swatch34 = (Color)ColorConverter.ConvertFromString("#FF0572DC");
                        this.swatch35 = (Color)ColorConverter.ConvertFromString("#FF044379");
                        this.swatch36 = (Color)ColorConverter.ConvertFromString("#9900779B");
                        this.swatch37 = (Color)ColorConverter.ConvertFromString("#FFF536A6");
                        this.swatch38 = (Color)ColorConverter.ConvertFromString("#FFF52DAF");
                        // An alpha of 00 makes this fully transparent whatever its RGB digits, so
                        // it draws nothing.
                        this.swatch39 = (Color)ColorConverter.ConvertFromString("#00FFFFFF");
                        this.swatch40 = (Color)ColorConverter.ConvertFromString("#33FC005F");
                        this.swatch41 = (Color)ColorConverter.ConvertFromString("#33417CEB");
                        this.swatch42 = (Color)ColorConverter.ConvertFromString("#008417E7");
                        this.swatch43 = (Color)ColorConverter.ConvertFromString("#449147BA");
                        this.swatch44 = (Color)ColorConverter.ConvertFromString("#33FC005F");
                        this.swatch45 = (Color)ColorConverter.ConvertFromString("#0033FFD7");
                        this.swatch46 = (Color)ColorConverter.ConvertFromString("#4433FFD4");
                        this.swatch47 = (Color)ColorConverter.ConvertFromString("#33FF8F00");
                        this.swatch48 = (Color)ColorConverter.ConvertFromString("#44F5365B");
                        this.swatch49 = (Color)ColorConverter.ConvertFromString("#FFFD1365");
                        this.swatch50 = (Color)ColorConverter.ConvertFromString("#FFFC005F");
                        this.swatch51 = (Color)ColorConverter.ConvertFromString("#FFD2014C");
                        this.swatch52 = (Color)ColorConverter.ConvertFromString("#3EFF1E53");
                        this.swatch53 = (Color)ColorConverter.ConvertFromString("#373A404A");
                        this.swatch54 = (Color)ColorConverter.ConvertFromString("#33F53578");
                        this.swatch55 = (Color)ColorConverter.ConvertFromString("#FFF535A6");
                        // Lowercase hex digits parse the same as uppercase, so mixed casing across
                        // these literals does not change the resulting colors.
                        this.swatch56 = (Color)ColorConverter.ConvertFromString("#332c57f8");
                        this.swatch57 = (Color)ColorConverter.ConvertFromString("#FF1E4CF8");
                        this.swatch58 = (Color)ColorConverter.ConvertFromString("#FF1436c2");
                        // The eight-digit alpha CC is 204 of 255, about 80% opacity. In this case
                        // its RGB is not exactly that of swatch60 below.
                        this.swatch59 = (Color)ColorConverter.ConvertFromString("#CCA2143E");
                        this.swatch60 = (Color)ColorConverter.ConvertFromString("#a1143e");
                        this.swatch61 = (Color)ColorConverter.ConvertFromString("#FFF535A6");
                        this.swatch62 = (Color)ColorConverter.ConvertFromString("#FF93041e");
                        this.swatch63 = (Color)ColorConverter.ConvertFromString("#38ba9c");
                        this.swatch64 = (Color)ColorConverter.ConvertFromString("#2fac3c");
                        this.swatch65 = (Color)ColorConverter.ConvertFromString("#1d9579");
                        this.swatch66 = (Color)ColorConverter.ConvertFromString("#3dcf5d");
                        this.swatch67 = (Color)ColorConverter.ConvertFromString("#27b226");
                        this.swatch68 = (Color)ColorConverter.ConvertFromString("#19804e");
                        this.swatch69 = (Color)ColorConverter.ConvertFromString("#97dd9d");
                        this.swatch70 = (Color)ColorConverter.ConvertFromString("#89e986");
                        this.swatch71 = (Color)ColorConverter.ConvertFromString("#6ef06e");
                        this.swatch72 = (Color)ColorConverter.ConvertFromString("#8be99c");
                        this.swatch73 = (Color)ColorConverter.ConvertFromString("#fcfcfc");
                        this.swatch74 = (Color)ColorConverter.ConvertFromString("#FFDDDDDD");
                        this.swatch75 = (Color)ColorConverter.ConvertFromString("#f3f3f3");
                        this.swatch76 = (Color)ColorConverter.ConvertFromString("#f6f6f6");
                        this.swatch77 = (Color)ColorConverter.ConvertFromString("#f2f2f2");
                        this.swatch78 = (Color)ColorConverter.ConvertFromString("#f0f0f0");
                        this.swatch79 = (Color)ColorConverter.ConvertFromString("#8B8B8B");
                        this.swatch80 = (Color)ColorConverter.ConvertFromString("#ECECEC");
                        this.swatch81 = (Color)ColorConverter.ConvertFromString("#dedede");
                        this.swatch82 = (Color)ColorConverter.ConvertFromString("#FFDBDBDB");
                        this.swatch83 = (Color)ColorConverter.ConvertFromString("#e9e9e9");
                        this.swatch84 = (Color)ColorConverter.ConvertFromString("#d2d2d2");
                        this.swatch85 = (Color)ColorConverter.ConvertFromString("#C6C6C6");
                        this.swatch86 = (Color)ColorConverter.ConvertFromString("#0055BB");
                        this.swatch87 = (Color)ColorConverter.ConvertFromString("#0062D7");
                        this.swatch88 = (Color)ColorConverter.ConvertFromString("#DCF4FF");
                        this.swatch89 = (Color)ColorConverter.ConvertFromString("#0056c3");
                        this.swatch90 = (Color)ColorConverter.ConvertFromString("#B7ECFF");
                        this.swatch91 = (Color)ColorConverter.ConvertFromString("#0065e1");
                        this.swatch92 = (Color)ColorConverter.ConvertFromString("#486ef7");
                        this.swatch93 = (Color)ColorConverter.ConvertFromString("#0053bc");
                        this.swatch94 = (Color)ColorConverter.ConvertFromString("#4a88e8");
                        this.swatch95 = (Color)ColorConverter.ConvertFromString("#cde8ff");
                        this.swatch96 = (Color)ColorConverter.ConvertFromString("#0f7af0");
                        this.swatch97 = (Color)ColorConverter.ConvertFromString("#135388");
                        this.swatch98 = (Color)ColorConverter.ConvertFromString("#078ecd");
                        this.swatch99 = (Color)ColorConverter.ConvertFromString("#FFEAEAEC");
                        this.swatch100 = (Color)ColorConverter.ConvertFromString("#FFD0D0D5");
                        this.swatch101 = (Color)ColorConverter.ConvertFromString("#FFEDEDED");
                        this.swatch102 = (Color)ColorConverter.ConvertFromString("#ed0053");
                        this.swatch103 = (Color)ColorConverter.ConvertFromString("#e6004d");
                        this.swatch104 = (Color)ColorConverter.ConvertFromString("#cc0056");
                        this.swatch105 = (Color)ColorConverter.ConvertFromString("#83ccd2");
                        this.swatch106 = (Color)ColorConverter.ConvertFromString("#8DD0D4");
                        this.swatch107 = (Color)ColorConverter.ConvertFromString("#8ED1D4");
                        this.swatch108 = (Color)ColorConverter.ConvertFromString("#8DD0D3");
                        this.swatch109 = (Color)ColorConverter.ConvertFromString("#C24157");
                        this.swatch110 = (Color)ColorConverter.ConvertFromString("#C4363A");
                        this.swatch111 = (Color)ColorConverter.ConvertFromString("#C53E5F");
                        this.swatch112 = (Color)ColorConverter.ConvertFromString("#C12A52");
                        this.swatch113 = (Color)ColorConverter.ConvertFromString("#959595");
                        this.swatch114 = (Color)ColorConverter.ConvertFromString("#8D8D8D");
                        this.swatch115 = (Color)ColorConverter.ConvertFromString("#979797");
                        // Alpha 93 is 147 of 255, about 58% opacity. This swatch becomes the first
                        // button set's hover background.
                        this.swatch116 = (Color)ColorConverter.ConvertFromString("#93B3BA7A");
                        this.swatch117 = (Color)ColorConverter.ConvertFromString("#8E939A76");
                        this.swatch118 = (Color)ColorConverter.ConvertFromString("#959CA179");
                        this.swatch119 = (Color)ColorConverter.ConvertFromString("#EAEAEC");
                        this.swatch120 = (Color)ColorConverter.ConvertFromString("#FEDFDC");
                        this.swatch121 = (Color)ColorConverter.ConvertFromString("#ECC1C0");
                        this.swatch122 = (Color)ColorConverter.ConvertFromString("#F8C4C3");
                        this.swatch123 = (Color)ColorConverter.ConvertFromString("#F7BE72");
                        this.swatch124 = (Color)ColorConverter.ConvertFromString("#EDB160");
                        this.swatch125 = (Color)ColorConverter.ConvertFromString("#F8E1D3");
                        this.swatch126 = (Color)ColorConverter.ConvertFromString("#E9CBB9");
                        this.swatch127 = (Color)ColorConverter.ConvertFromString("#C0B0DC");
                        this.swatch128 = (Color)ColorConverter.ConvertFromString("#A59FC4");
                        this.swatch129 = (Color)ColorConverter.ConvertFromString("#DDD9EA");
                        this.swatch130 = (Color)ColorConverter.ConvertFromString("#CDC9DC");
                        this.swatch131 = (Color)ColorConverter.ConvertFromString("#A9BCCE");
                        this.swatch132 = (Color)ColorConverter.ConvertFromString("#8DA2AE");
                        this.swatch133 = (Color)ColorConverter.ConvertFromString("#CCD7DE");
                        this.swatch134 = (Color)ColorConverter.ConvertFromString("#D3E0E2");
                        this.swatch135 = (Color)ColorConverter.ConvertFromString("#CB6749");
                        this.swatch136 = (Color)ColorConverter.ConvertFromString("#B86C43");
                        this.swatch137 = (Color)ColorConverter.ConvertFromString("#E4D4C8");
                        this.swatch138 = (Color)ColorConverter.ConvertFromString("#D6C0B3");
                        this.swatch139 = (Color)ColorConverter.ConvertFromString("#93B89C");
                        this.swatch140 = (Color)ColorConverter.ConvertFromString("#71AA7A");
                        this.swatch141 = (Color)ColorConverter.ConvertFromString("#C5DACB");
                        this.swatch142 = (Color)ColorConverter.ConvertFromString("#B0D7BA");
                        this.swatch143 = (Color)ColorConverter.ConvertFromString("#C296B9");
                        this.swatch144 = (Color)ColorConverter.ConvertFromString("#A7639E");
                        this.swatch145 = (Color)ColorConverter.ConvertFromString("#D9C7D4");
                        this.swatch146 = (Color)ColorConverter.ConvertFromString("#C9B3C6");
                        this.swatch147 = (Color)ColorConverter.ConvertFromString("#7F9BC8");
                        this.swatch148 = (Color)ColorConverter.ConvertFromString("#6481BD");
                        this.swatch149 = (Color)ColorConverter.ConvertFromString("#C5CEE3");
                        this.swatch150 = (Color)ColorConverter.ConvertFromString("#ADB9D8");
                        this.swatch151 = (Color)ColorConverter.ConvertFromString("#c77980");
                        this.swatch152 = (Color)ColorConverter.ConvertFromString("#d98c93");
                        this.swatch153 = (Color)ColorConverter.ConvertFromString("#FFDBC1DA");
                        this.swatch154 = (Color)ColorConverter.ConvertFromString("#FFC094CC");
                        this.swatch155 = (Color)ColorConverter.ConvertFromString("#DCD1E7");
                        this.swatch156 = (Color)ColorConverter.ConvertFromString("#CEC0DB");
                        this.swatch157 = (Color)ColorConverter.ConvertFromString("#7F5283");
                        this.swatch158 = (Color)ColorConverter.ConvertFromString("#684c96");
                    }
                    // Each case needs its own break because C# does not allow falling through from
                    // one non-empty case into the next.
                    break;
                // Blue table. Its swatch1 and swatch3 literals match the Green case, and swatch40
                // to swatch51 match Green exactly. Most visible differences from Green lie in
                // swatch4 to swatch8, swatch30, swatch52 and the purple-range swatches used by no
                // button set.
                case ThemeType.Blue:
                    {
                        // Same literal as the Green case's swatch1, so PrimaryBrush and
                        // PrimaryBrush1 are equal under Blue and Green.
                        this.swatch1 = (Color)ColorConverter.ConvertFromString("#44c477");
                        this.swatch2 = (Color)ColorConverter.ConvertFromString(color);
                        this.swatch3 = (Color)ColorConverter.ConvertFromString("#44c477");
                        this.swatch4 = (Color)ColorConverter.ConvertFromString("#FF364665");
                        this.swatch5 = (Color)ColorConverter.ConvertFromString("#FF1893ff");
                        this.swatch6 = (Color)ColorConverter.ConvertFromString("#FF3E4B5B");
                        this.swatch7 = (Color)ColorConverter.ConvertFromString("#FF3C4656");
                        this.swatch8 = (Color)ColorConverter.ConvertFromString("#FF4F5B6F");
                        this.swatch9 = (Color)ColorConverter.ConvertFromString("#FFF8F8FB");
                        this.swatch10 = (Color)ColorConverter.ConvertFromString("#FF060707");
                        this.swatch11 = (Color)ColorConverter.ConvertFromString("#FF42C983");
                        this.swatch12 = (Color)ColorConverter.ConvertFromString("#FFF6F6F8");
                        this.swatch13 = (Color)ColorConverter.ConvertFromString("#FFF0F0F6");
                        this.swatch14 = (Color)ColorConverter.ConvertFromString("#FFFFFFFF");
                        this.swatch15 = (Color)ColorConverter.ConvertFromString("#FFF9F9F9");
                        this.swatch16 = (Color)ColorConverter.ConvertFromString("#FFE5E5E5");
                        this.swatch17 = (Color)ColorConverter.ConvertFromString("#FFEEEEF0");
                        this.swatch18 = (Color)ColorConverter.ConvertFromString("#FF000000");
                        this.swatch19 = (Color)ColorConverter.ConvertFromString("#FFDBDBDB");
                        this.swatch20 = (Color)ColorConverter.ConvertFromString("#FF1E1F21");
                        this.swatch21 = (Color)ColorConverter.ConvertFromString("#FF0E0E0E");
                        this.swatch22 = (Color)ColorConverter.ConvertFromString("#FF353637");
                        this.swatch23 = (Color)ColorConverter.ConvertFromString("#FF2B2B2B");
                        this.swatch24 = (Color)ColorConverter.ConvertFromString("#FF4D4D4D");
                        this.swatch25 = (Color)ColorConverter.ConvertFromString("#FF595959");
                        this.swatch26 = (Color)ColorConverter.ConvertFromString("#99FFFFFF");
                        this.swatch27 = (Color)ColorConverter.ConvertFromString("#FFDADADA");
                        this.swatch28 = (Color)ColorConverter.ConvertFromString("#FFC4C4C4");
                        // Under Blue, Yellow and Green this is semi-transparent white (alpha 33,
                        // about 20%), whereas the Red case assigns an opaque light gray.
                        this.swatch29 = (Color)ColorConverter.ConvertFromString("#33FFFFFF");
                        this.swatch30 = (Color)ColorConverter.ConvertFromString("#33BBFA8D");
                        this.swatch31 = (Color)ColorConverter.ConvertFromString("#22FF3F4B");
                        this.swatch32 = (Color)ColorConverter.ConvertFromString("#FF068AC1");
                        this.swatch33 = (Color)ColorConverter.ConvertFromString("#FF146385");
                        this.swatch34 = (Color)ColorConverter.ConvertFromString("#FF0572DC");
                        this.swatch35 = (Color)ColorConverter.ConvertFromString("#FF044379");
                        this.swatch36 = (Color)ColorConverter.ConvertFromString("#9900779B");
                        this.swatch37 = (Color)ColorConverter.ConvertFromString("#FFF536A6");
                        this.swatch38 = (Color)ColorConverter.ConvertFromString("#FFF52DAF");
                        this.swatch39 = (Color)ColorConverter.ConvertFromString("#00FFFFFF");
                        // Alpha 33 (51 of 255) over the same RGB as swatch1 here. Once mapped to
                        // SpfWhite, it gives PrimaryBrush at about 20% opacity.
                        this.swatch40 = (Color)ColorConverter.ConvertFromString("#3344c477");
                        this.swatch41 = (Color)ColorConverter.ConvertFromString("#330572DC");
                        this.swatch42 = (Color)ColorConverter.ConvertFromString("#0091926D");
                        this.swatch43 = (Color)ColorConverter.ConvertFromString("#44FF8D00");
                        this.swatch44 = (Color)ColorConverter.ConvertFromString("#33B306B9");
                        this.swatch45 = (Color)ColorConverter.ConvertFromString("#0033FFD7");
                        this.swatch46 = (Color)ColorConverter.ConvertFromString("#4433FFD4");
                        this.swatch47 = (Color)ColorConverter.ConvertFromString("#33FF8F00");
                        this.swatch48 = (Color)ColorConverter.ConvertFromString("#447006FF");
                        this.swatch49 = (Color)ColorConverter.ConvertFromString("#FFBB06FF");
                        this.swatch50 = (Color)ColorConverter.ConvertFromString("#FFB406FF");
                        this.swatch51 = (Color)ColorConverter.ConvertFromString("#FF9F00D6");
                        this.swatch52 = (Color)ColorConverter.ConvertFromString("#111180F4");
                        this.swatch53 = (Color)ColorConverter.ConvertFromString("#373A414B");
                        this.swatch54 = (Color)ColorConverter.ConvertFromString("#33FF8D00");
                        this.swatch55 = (Color)ColorConverter.ConvertFromString("#FFF535A6");
                        this.swatch56 = (Color)ColorConverter.ConvertFromString("#332c57f8");
                        this.swatch57 = (Color)ColorConverter.ConvertFromString("#FF1E4CF8");
                        this.swatch58 = (Color)ColorConverter.ConvertFromString("#FF1436c2");
                        // In this case swatch59 and swatch60 share the same RGB. swatch59's alpha
                        // is CC (204 of 255, about 80%), and swatch60 is six-digit and so fully
                        // opaque.
                        this.swatch59 = (Color)ColorConverter.ConvertFromString("#CC14c482");
                        this.swatch60 = (Color)ColorConverter.ConvertFromString("#14C482");
                        this.swatch61 = (Color)ColorConverter.ConvertFromString("#FFF535A6");
                        this.swatch62 = (Color)ColorConverter.ConvertFromString("#FF93046A");
                        this.swatch63 = (Color)ColorConverter.ConvertFromString("#8200ff");
                        this.swatch64 = (Color)ColorConverter.ConvertFromString("#7900dc");
                        this.swatch65 = (Color)ColorConverter.ConvertFromString("#5600a4");
                        this.swatch66 = (Color)ColorConverter.ConvertFromString("#8f00ff");
                        this.swatch67 = (Color)ColorConverter.ConvertFromString("#6f00be");
                        this.swatch68 = (Color)ColorConverter.ConvertFromString("#500096");
                        this.swatch69 = (Color)ColorConverter.ConvertFromString("#b566ff");
                        this.swatch70 = (Color)ColorConverter.ConvertFromString("#a64dff");
                        this.swatch71 = (Color)ColorConverter.ConvertFromString("#7E00DE");
                        this.swatch72 = (Color)ColorConverter.ConvertFromString("#9a34ff");
                        this.swatch73 = (Color)ColorConverter.ConvertFromString("#fcfcfc");
                        this.swatch74 = (Color)ColorConverter.ConvertFromString("#FFDDDDDD");
                        this.swatch75 = (Color)ColorConverter.ConvertFromString("#f3f3f3");
                        this.swatch76 = (Color)ColorConverter.ConvertFromString("#f6f6f6");
                        this.swatch77 = (Color)ColorConverter.ConvertFromString("#f2f2f2");
                        this.swatch78 = (Color)ColorConverter.ConvertFromString("#f0f0f0");
                        this.swatch79 = (Color)ColorConverter.ConvertFromString("#8B8B8B");
                        this.swatch80 = (Color)ColorConverter.ConvertFromString("#ECECEC");
                        this.swatch81 = (Color)ColorConverter.ConvertFromString("#dedede");
                        this.swatch82 = (Color)ColorConverter.ConvertFromString("#FFDBDBDB");
                        this.swatch83 = (Color)ColorConverter.ConvertFromString("#e9e9e9");
                        this.swatch84 = (Color)ColorConverter.ConvertFromString("#d2d2d2");
                        this.swatch85 = (Color)ColorConverter.ConvertFromString("#C6C6C6");
                        this.swatch86 = (Color)ColorConverter.ConvertFromString("#95c4ae");
                        this.swatch87 = (Color)ColorConverter.ConvertFromString("#84bb9e");
                        this.swatch88 = (Color)ColorConverter.ConvertFromString("#F2FDFA");
                        this.swatch89 = (Color)ColorConverter.ConvertFromString("#addbc6");
                        this.swatch90 = (Color)ColorConverter.ConvertFromString("#d8f6ec");
                        this.swatch91 = (Color)ColorConverter.ConvertFromString("#c1e4d4");
                        this.swatch92 = (Color)ColorConverter.ConvertFromString("#486ef7");
                        this.swatch93 = (Color)ColorConverter.ConvertFromString("#0053bc");
                        this.swatch94 = (Color)ColorConverter.ConvertFromString("#4a88e8");
                        this.swatch95 = (Color)ColorConverter.ConvertFromString("#cde8ff");
                        this.swatch96 = (Color)ColorConverter.ConvertFromString("#92d0ae");
                        this.swatch97 = (Color)ColorConverter.ConvertFromString("#57DA7F");
                        this.swatch98 = (Color)ColorConverter.ConvertFromString("#ABECC9");
                        this.swatch99 = (Color)ColorConverter.ConvertFromString("#FFEAEAEC");
                        this.swatch100 = (Color)ColorConverter.ConvertFromString("#FFD0D0D5");
                        this.swatch101 = (Color)ColorConverter.ConvertFromString("#FFEDEDED");
                        this.swatch102 = (Color)ColorConverter.ConvertFromString("#5b2fff");
                        this.swatch103 = (Color)ColorConverter.ConvertFromString("#642eec");
                        this.swatch104 = (Color)ColorConverter.ConvertFromString("#4200ac");
                        this.swatch105 = (Color)ColorConverter.ConvertFromString("#81a3ea");
                        this.swatch106 = (Color)ColorConverter.ConvertFromString("#7FA2E6");
                        this.swatch107 = (Color)ColorConverter.ConvertFromString("#7EA0E2");
                        this.swatch108 = (Color)ColorConverter.ConvertFromString("#7FA2E3");
                        this.swatch109 = (Color)ColorConverter.ConvertFromString("#3FE3C6");
                        this.swatch110 = (Color)ColorConverter.ConvertFromString("#25E2BC");
                        this.swatch111 = (Color)ColorConverter.ConvertFromString("#2ADFBD");
                        this.swatch112 = (Color)ColorConverter.ConvertFromString("#3CE0C5");
                        this.swatch113 = (Color)ColorConverter.ConvertFromString("#959595");
                        this.swatch114 = (Color)ColorConverter.ConvertFromString("#8D8D8D");
                        this.swatch115 = (Color)ColorConverter.ConvertFromString("#979797");
                        this.swatch116 = (Color)ColorConverter.ConvertFromString("#93B3BA7A");
                        this.swatch117 = (Color)ColorConverter.ConvertFromString("#8E939A76");
                        this.swatch118 = (Color)ColorConverter.ConvertFromString("#959CA179");
                        this.swatch119 = (Color)ColorConverter.ConvertFromString("#EAEAEC");
                        this.swatch120 = (Color)ColorConverter.ConvertFromString("#C8B7F1");
                        this.swatch121 = (Color)ColorConverter.ConvertFromString("#CBB4F4");
                        this.swatch122 = (Color)ColorConverter.ConvertFromString("#D6C1FF");
                        this.swatch123 = (Color)ColorConverter.ConvertFromString("#F7BE72");
                        this.swatch124 = (Color)ColorConverter.ConvertFromString("#EDB160");
                        this.swatch125 = (Color)ColorConverter.ConvertFromString("#F8E1D3");
                        this.swatch126 = (Color)ColorConverter.ConvertFromString("#E9CBB9");
                        this.swatch127 = (Color)ColorConverter.ConvertFromString("#C0B0DC");
                        this.swatch128 = (Color)ColorConverter.ConvertFromString("#A59FC4");
                        this.swatch129 = (Color)ColorConverter.ConvertFromString("#DDD9EA");
                        this.swatch130 = (Color)ColorConverter.ConvertFromString("#CDC9DC");
                        this.swatch131 = (Color)ColorConverter.ConvertFromString("#A9BCCE");
                        this.swatch132 = (Color)ColorConverter.ConvertFromString("#8DA2AE");
                        this.swatch133 = (Color)ColorConverter.ConvertFromString("#CCD7DE");
                        this.swatch134 = (Color)ColorConverter.ConvertFromString("#D3E0E2");
                        this.swatch135 = (Color)ColorConverter.ConvertFromString("#CB6749");
                        this.swatch136 = (Color)ColorConverter.ConvertFromString("#B86C43");
                        this.swatch137 = (Color)ColorConverter.ConvertFromString("#E4D4C8");
                        this.swatch138 = (Color)ColorConverter.ConvertFromString("#D6C0B3");
                        this.swatch139 = (Color)ColorConverter.ConvertFromString("#93B89C");
                        this.swatch140 = (Color)ColorConverter.ConvertFromString("#71AA7A");
                        this.swatch141 = (Color)ColorConverter.ConvertFromString("#C5DACB");
                        this.swatch142 = (Color)ColorConverter.ConvertFromString("#B0D7BA");
                        this.swatch143 = (Color)ColorConverter.ConvertFromString("#C296B9");
                        this.swatch144 = (Color)ColorConverter.ConvertFromString("#A7639E");
                        this.swatch145 = (Color)ColorConverter.ConvertFromString("#D9C7D4");
                        this.swatch146 = (Color)ColorConverter.ConvertFromString("#C9B3C6");
                        this.swatch147 = (Color)ColorConverter.ConvertFromString("#7F9BC8");
                        this.swatch148 = (Color)ColorConverter.ConvertFromString("#6481BD");
                        this.swatch149 = (Color)ColorConverter.ConvertFromString("#C5CEE3");
                        this.swatch150 = (Color)ColorConverter.ConvertFromString("#ADB9D8");
                        this.swatch151 = (Color)ColorConverter.ConvertFromString("#c77980");
                        this.swatch152 = (Color)ColorConverter.ConvertFromString("#d98c93");
                        this.swatch153 = (Color)ColorConverter.ConvertFromString("#FFDBC1DA");
                        this.swatch154 = (Color)ColorConverter.ConvertFromString("#FFC094CC");
                        this.swatch155 = (Color)ColorConverter.ConvertFromString("#DCD1E7");
                        this.swatch156 = (Color)ColorConverter.ConvertFromString("#CEC0DB");
                        this.swatch157 = (Color)ColorConverter.ConvertFromString("#7F5283");
                        this.swatch158 = (Color)ColorConverter.ConvertFromString("#684c96");
                    }
                    break;
                // Yellow table. Its swatch4 matches Blue, while its primary, swatch5, swatch49 and
                // swatch66 values are its own.
                case ThemeType.Yellow:
                    {
                        // Six-digit, so opaque. swatch5 below repeats these digits with an
                        // explicit FF alpha, giving an equal Color.
                        this.swatch1 = (Color)ColorConverter.ConvertFromString("#cdb100");
                        this.swatch2 = (Color)ColorConverter.ConvertFromString(color);
                        this.swatch3 = (Color)ColorConverter.ConvertFromString("#cdb100");
                        this.swatch4 = (Color)ColorConverter.ConvertFromString("#FF364665");
                        // Same RGB as swatch1 with alpha FF. Under Yellow, FrmRed, LineGray2 and
                        // the set-10 colors tied to swatch5 all equal PrimaryBrush.
                        this.swatch5 = (Color)ColorConverter.ConvertFromString("#FFcdb100");
                        this.swatch6 = (Color)ColorConverter.ConvertFromString("#FF3E4B5B");
                        this.swatch7 = (Color)ColorConverter.ConvertFromString("#FF3C4656");
                        this.swatch8 = (Color)ColorConverter.ConvertFromString("#FF4F5B6F");
                        this.swatch9 = (Color)ColorConverter.ConvertFromString("#FFF8F8FB");
                        this.swatch10 = (Color)ColorConverter.ConvertFromString("#FF060707");
                        this.swatch11 = (Color)ColorConverter.ConvertFromString("#FF42C983");
                        this.swatch12 = (Color)ColorConverter.ConvertFromString("#FFF6F6F8");
                        this.swatch13 = (Color)ColorConverter.ConvertFromString("#FFF0F0F6");
                        this.swatch14 = (Color)ColorConverter.ConvertFromString("#FFFFFFFF");
                        this.swatch15 = (Color)ColorConverter.ConvertFromString("#FFF9F9F9");
                        this.swatch16 = (Color)ColorConverter.ConvertFromString("#FFE5E5E5");
                        this.swatch17 = (Color)ColorConverter.ConvertFromString("#FFEEEEF0");
                        this.swatch18 = (Color)ColorConverter.ConvertFromString("#FF000000");
                        this.swatch19 = (Color)ColorConverter.ConvertFromString("#FFDBDBDB");
                        this.swatch20 = (Color)ColorConverter.ConvertFromString("#FF1E1F21");
                        this.swatch21 = (Color)ColorConverter.ConvertFromString("#FF0E0E0E");
                        this.swatch22 = (Color)ColorConverter.ConvertFromString("#FF353637");
                        this.swatch23 = (Color)ColorConverter.ConvertFromString("#FF2B2B2B");
                        this.swatch24 = (Color)ColorConverter.ConvertFromString("#FF4D4D4D");
                        this.swatch25 = (Color)ColorConverter.ConvertFromString("#FF595959");
                        this.swatch26 = (Color)ColorConverter.ConvertFromString("#99FFFFFF");
                        this.swatch27 = (Color)ColorConverter.ConvertFromString("#FFDADADA");
                        this.swatch28 = (Color)ColorConverter.ConvertFromString("#FFC4C4C4");
                        this.swatch29 = (Color)ColorConverter.ConvertFromString("#33FFFFFF");
                        this.swatch30 = (Color)ColorConverter.ConvertFromString("#33BBFA8D");
                        this.swatch31 = (Color)ColorConverter.ConvertFromString("#22FF3F4B");
                        this.swatch32 = (Color)ColorConverter.ConvertFromString("#FF068AC1");
                        this.swatch33 = (Color)ColorConverter.ConvertFromString("#FF146385");
                        this.swatch34 = (Color)ColorConverter.ConvertFromString("#FF0572DC");
                        this.swatch35 = (Color)ColorConverter.ConvertFromString("#FF044379");
                        this.swatch36 = (Color)ColorConverter.ConvertFromString("#9900779B");
                        this.swatch37 = (Color)ColorConverter.ConvertFromString("#FFF536A6");
                        this.swatch38 = (Color)ColorConverter.ConvertFromString("#FFF52DAF");
                        this.swatch39 = (Color)ColorConverter.ConvertFromString("#00FFFFFF");
                        // Unlike Blue and Green, Yellow's swatch40 is not swatch1's RGB at 20%. So
                        // SpfWhite does not follow PrimaryBrush in this theme.
                        this.swatch40 = (Color)ColorConverter.ConvertFromString("#33FF8D00");
                        this.swatch41 = (Color)ColorConverter.ConvertFromString("#33B8E986");
                        this.swatch42 = (Color)ColorConverter.ConvertFromString("#00EEB011");
                        this.swatch43 = (Color)ColorConverter.ConvertFromString("#44FF8D00");
                        this.swatch44 = (Color)ColorConverter.ConvertFromString("#33B306B9");
                        this.swatch45 = (Color)ColorConverter.ConvertFromString("#0033FFD7");
                        this.swatch46 = (Color)ColorConverter.ConvertFromString("#4433FFD4");
                        this.swatch47 = (Color)ColorConverter.ConvertFromString("#33FF8F00");
                        this.swatch48 = (Color)ColorConverter.ConvertFromString("#44B35800");
                        this.swatch49 = (Color)ColorConverter.ConvertFromString("#FFcf8f00");
                        this.swatch50 = (Color)ColorConverter.ConvertFromString("#FFc59801");
                        this.swatch51 = (Color)ColorConverter.ConvertFromString("#FFb67802");
                        this.swatch52 = (Color)ColorConverter.ConvertFromString("#111180F4");
                        this.swatch53 = (Color)ColorConverter.ConvertFromString("#373A414B");
                        this.swatch54 = (Color)ColorConverter.ConvertFromString("#33FF8D00");
                        this.swatch55 = (Color)ColorConverter.ConvertFromString("#FFF535A6");
                        this.swatch56 = (Color)ColorConverter.ConvertFromString("#332c57f8");
                        this.swatch57 = (Color)ColorConverter.ConvertFromString("#FF1E4CF8");
                        this.swatch58 = (Color)ColorConverter.ConvertFromString("#FF1436c2");
                        this.swatch59 = (Color)ColorConverter.ConvertFromString("#CCb112ca");
                        this.swatch60 = (Color)ColorConverter.ConvertFromString("#b112ca");
                        this.swatch61 = (Color)ColorConverter.ConvertFromString("#FFF535A6");
                        this.swatch62 = (Color)ColorConverter.ConvertFromString("#FF93046A");
                        this.swatch63 = (Color)ColorConverter.ConvertFromString("#dda100");
                        this.swatch64 = (Color)ColorConverter.ConvertFromString("#c49200");
                        this.swatch65 = (Color)ColorConverter.ConvertFromString("#a27A00");
                        this.swatch66 = (Color)ColorConverter.ConvertFromString("#eeb300");
                        this.swatch67 = (Color)ColorConverter.ConvertFromString("#d4a100");
                        this.swatch68 = (Color)ColorConverter.ConvertFromString("#b08b00");
                        this.swatch69 = (Color)ColorConverter.ConvertFromString("#ffd948");
                        this.swatch70 = (Color)ColorConverter.ConvertFromString("#f3ca35");
                        this.swatch71 = (Color)ColorConverter.ConvertFromString("#dfb519");
                        this.swatch72 = (Color)ColorConverter.ConvertFromString("#ffee6c");
                        this.swatch73 = (Color)ColorConverter.ConvertFromString("#fcfcfc");
                        this.swatch74 = (Color)ColorConverter.ConvertFromString("#FFDDDDDD");
                        this.swatch75 = (Color)ColorConverter.ConvertFromString("#f3f3f3");
                        this.swatch76 = (Color)ColorConverter.ConvertFromString("#f6f6f6");
                        this.swatch77 = (Color)ColorConverter.ConvertFromString("#f2f2f2");
                        this.swatch78 = (Color)ColorConverter.ConvertFromString("#f0f0f0");
                        this.swatch79 = (Color)ColorConverter.ConvertFromString("#8B8B8B");
                        this.swatch80 = (Color)ColorConverter.ConvertFromString("#ECECEC");
                        this.swatch81 = (Color)ColorConverter.ConvertFromString("#dedede");
                        this.swatch82 = (Color)ColorConverter.ConvertFromString("#FFDBDBDB");
                        this.swatch83 = (Color)ColorConverter.ConvertFromString("#e9e9e9");
                        this.swatch84 = (Color)ColorConverter.ConvertFromString("#d2d2d2");
                        this.swatch85 = (Color)ColorConverter.ConvertFromString("#C6C6C6");
                        this.swatch86 = (Color)ColorConverter.ConvertFromString("#F0E68C");
                        this.swatch87 = (Color)ColorConverter.ConvertFromString("#FFFFED");
                        this.swatch88 = (Color)ColorConverter.ConvertFromString("#FEFFFA");
                        this.swatch89 = (Color)ColorConverter.ConvertFromString("#FFF58B");
                        this.swatch90 = (Color)ColorConverter.ConvertFromString("#FFFDC1");
                        this.swatch91 = (Color)ColorConverter.ConvertFromString("#FFFDAA");
                        this.swatch92 = (Color)ColorConverter.ConvertFromString("#486ef7");
                        this.swatch93 = (Color)ColorConverter.ConvertFromString("#0053bc");
                        this.swatch94 = (Color)ColorConverter.ConvertFromString("#4a88e8");
                        this.swatch95 = (Color)ColorConverter.ConvertFromString("#cde8ff");
                        this.swatch96 = (Color)ColorConverter.ConvertFromString("#FFFD9D");
                        this.swatch97 = (Color)ColorConverter.ConvertFromString("#F9FFA8");
                        this.swatch98 = (Color)ColorConverter.ConvertFromString("#FFFBBB");
                        this.swatch99 = (Color)ColorConverter.ConvertFromString("#FFEAEAEC");
                        this.swatch100 = (Color)ColorConverter.ConvertFromString("#FFD0D0D5");
                        this.swatch101 = (Color)ColorConverter.ConvertFromString("#FFEDEDED");
                        this.swatch102 = (Color)ColorConverter.ConvertFromString("#df8f00");
                        this.swatch103 = (Color)ColorConverter.ConvertFromString("#B58C21");
                        this.swatch104 = (Color)ColorConverter.ConvertFromString("#998500");
                        this.swatch105 = (Color)ColorConverter.ConvertFromString("#dda900");
                        this.swatch106 = (Color)ColorConverter.ConvertFromString("#DCA700");
                        this.swatch107 = (Color)ColorConverter.ConvertFromString("#DCA501");
                        this.swatch108 = (Color)ColorConverter.ConvertFromString("#DDA900");
                        this.swatch109 = (Color)ColorConverter.ConvertFromString("#c1a600");
                        this.swatch110 = (Color)ColorConverter.ConvertFromString("#A68D00");
                        this.swatch111 = (Color)ColorConverter.ConvertFromString("#958000");
                        this.swatch112 = (Color)ColorConverter.ConvertFromString("#e6c001");
                        this.swatch113 = (Color)ColorConverter.ConvertFromString("#959595");
                        this.swatch114 = (Color)ColorConverter.ConvertFromString("#8D8D8D");
                        this.swatch115 = (Color)ColorConverter.ConvertFromString("#979797");
                        this.swatch116 = (Color)ColorConverter.ConvertFromString("#93B3BA7A");
                        this.swatch117 = (Color)ColorConverter.ConvertFromString("#8E939A76");
                        this.swatch118 = (Color)ColorConverter.ConvertFromString("#959CA179");
                        this.swatch119 = (Color)ColorConverter.ConvertFromString("#EAEAEC");
                        this.swatch120 = (Color)ColorConverter.ConvertFromString("#E1CDAB");
                        this.swatch121 = (Color)ColorConverter.ConvertFromString("#E3CBA1");
                        this.swatch122 = (Color)ColorConverter.ConvertFromString("#E1CBA6");
                        this.swatch123 = (Color)ColorConverter.ConvertFromString("#F7BE72");
                        this.swatch124 = (Color)ColorConverter.ConvertFromString("#EDB160");
                        this.swatch125 = (Color)ColorConverter.ConvertFromString("#F8E1D3");
                        this.swatch126 = (Color)ColorConverter.ConvertFromString("#E9CBB9");
                        this.swatch127 = (Color)ColorConverter.ConvertFromString("#C0B0DC");
                        this.swatch128 = (Color)ColorConverter.ConvertFromString("#A59FC4");
                        this.swatch129 = (Color)ColorConverter.ConvertFromString("#DDD9EA");
                        this.swatch130 = (Color)ColorConverter.ConvertFromString("#CDC9DC");
                        this.swatch131 = (Color)ColorConverter.ConvertFromString("#A9BCCE");
                        this.swatch132 = (Color)ColorConverter.ConvertFromString("#8DA2AE");
                        this.swatch133 = (Color)ColorConverter.ConvertFromString("#CCD7DE");
                        this.swatch134 = (Color)ColorConverter.ConvertFromString("#D3E0E2");
                        this.swatch135 = (Color)ColorConverter.ConvertFromString("#CB6749");
                        this.swatch136 = (Color)ColorConverter.ConvertFromString("#B86C43");
                        this.swatch137 = (Color)ColorConverter.ConvertFromString("#E4D4C8");
                        this.swatch138 = (Color)ColorConverter.ConvertFromString("#D6C0B3");
                        this.swatch139 = (Color)ColorConverter.ConvertFromString("#93B89C");
                        this.swatch140 = (Color)ColorConverter.ConvertFromString("#71AA7A");
                        this.swatch141 = (Color)ColorConverter.ConvertFromString("#C5DACB");
                        this.swatch142 = (Color)ColorConverter.ConvertFromString("#B0D7BA");
                        this.swatch143 = (Color)ColorConverter.ConvertFromString("#C296B9");
                        this.swatch144 = (Color)ColorConverter.ConvertFromString("#A7639E");
                        this.swatch145 = (Color)ColorConverter.ConvertFromString("#D9C7D4");
                        this.swatch146 = (Color)ColorConverter.ConvertFromString("#C9B3C6");
                        this.swatch147 = (Color)ColorConverter.ConvertFromString("#7F9BC8");
                        this.swatch148 = (Color)ColorConverter.ConvertFromString("#6481BD");
                        this.swatch149 = (Color)ColorConverter.ConvertFromString("#C5CEE3");
                        this.swatch150 = (Color)ColorConverter.ConvertFromString("#ADB9D8");
                        this.swatch151 = (Color)ColorConverter.ConvertFromString("#c77980");
                        this.swatch152 = (Color)ColorConverter.ConvertFromString("#d98c93");
                        this.swatch153 = (Color)ColorConverter.ConvertFromString("#FFDBC1DA");
                        this.swatch154 = (Color)ColorConverter.ConvertFromString("#FFC094CC");
                        this.swatch155 = (Color)ColorConverter.ConvertFromString("#DCD1E7");
                        this.swatch156 = (Color)ColorConverter.ConvertFromString("#CEC0DB");
                        this.swatch157 = (Color)ColorConverter.ConvertFromString("#7F5283");
                        this.swatch158 = (Color)ColorConverter.ConvertFromString("#684c96");
                    }
                    break;
                // Green table. It is the only case that gives swatch6, swatch7 and swatch8
                // different values. So it alone changes SbrGray3, FrmGray1, FrmGray4 and set 1's
                // disabled background.
                case ThemeType.Green:
                    {
                        this.swatch1 = (Color)ColorConverter.ConvertFromString("#44c477");
                        this.swatch2 = (Color)ColorConverter.ConvertFromString(color);
                        this.swatch3 = (Color)ColorConverter.ConvertFromString("#44c477");
                        // Green's own literal for swatch4. Through the mapping it recolors
                        // FrmGray2, the first button set's default background and every border of
                        // that set.
                        this.swatch4 = (Color)ColorConverter.ConvertFromString("#FF4DA35A");
                        this.swatch5 = (Color)ColorConverter.ConvertFromString("#FF40e5e0");
                        this.swatch6 = (Color)ColorConverter.ConvertFromString("#FF51A15D");
                        this.swatch7 = (Color)ColorConverter.ConvertFromString("#FF465C47");
                        this.swatch8 = (Color)ColorConverter.ConvertFromString("#FF527B5C");
                        this.swatch9 = (Color)ColorConverter.ConvertFromString("#FFF8F8FB");
                        this.swatch10 = (Color)ColorConverter.ConvertFromString("#FF060707");
                        this.swatch11 = (Color)ColorConverter.ConvertFromString("#FF42C983");
                        this.swatch12 = (Color)ColorConverter.ConvertFromString("#FFF6F6F8");
                        this.swatch13 = (Color)ColorConverter.ConvertFromString("#FFF0F0F6");
                        this.swatch14 = (Color)ColorConverter.ConvertFromString("#FFFFFFFF");
                        this.swatch15 = (Color)ColorConverter.ConvertFromString("#FFF9F9F9");
                        this.swatch16 = (Color)ColorConverter.ConvertFromString("#FFE5E5E5");
                        this.swatch17 = (Color)ColorConverter.ConvertFromString("#FFEEEEF0");
                        this.swatch18 = (Color)ColorConverter.ConvertFromString("#FF000000");
                        this.swatch19 = (Color)ColorConverter.ConvertFromString("#FFDBDBDB");
                        this.swatch20 = (Color)ColorConverter.ConvertFromString("#FF1E1F21");
                        this.swatch21 = (Color)ColorConverter.ConvertFromString("#FF0E0E0E");
                        this.swatch22 = (Color)ColorConverter.ConvertFromString("#FF353637");
                        this.swatch23 = (Color)ColorConverter.ConvertFromString("#FF2B2B2B");
                        this.swatch24 = (Color)ColorConverter.ConvertFromString("#FF4D4D4D");
                        this.swatch25 = (Color)ColorConverter.ConvertFromString("#FF595959");
                        this.swatch26 = (Color)ColorConverter.ConvertFromString("#99FFFFFF");
                        this.swatch27 = (Color)ColorConverter.ConvertFromString("#FFDADADA");
                        this.swatch28 = (Color)ColorConverter.ConvertFromString("#FFC4C4C4");
                        this.swatch29 = (Color)ColorConverter.ConvertFromString("#33FFFFFF");
                        this.swatch30 = (Color)ColorConverter.ConvertFromString("#33536DFE");
                        this.swatch31 = (Color)ColorConverter.ConvertFromString("#22FF3F4B");
                        this.swatch32 = (Color)ColorConverter.ConvertFromString("#FF068AC1");
                        this.swatch33 = (Color)ColorConverter.ConvertFromString("#FF146385");
                        this.swatch34 = (Color)ColorConverter.ConvertFromString("#FF0572DC");
                        this.swatch35 = (Color)ColorConverter.ConvertFromString("#FF044379");
                        this.swatch36 = (Color)ColorConverter.ConvertFromString("#9900779B");
                        this.swatch37 = (Color)ColorConverter.ConvertFromString("#FFF536A6");
                        this.swatch38 = (Color)ColorConverter.ConvertFromString("#FFF52DAF");
                        this.swatch39 = (Color)ColorConverter.ConvertFromString("#00FFFFFF");
                        this.swatch40 = (Color)ColorConverter.ConvertFromString("#3344c477");
                        this.swatch41 = (Color)ColorConverter.ConvertFromString("#330572DC");
                        this.swatch42 = (Color)ColorConverter.ConvertFromString("#0091926D");
                        this.swatch43 = (Color)ColorConverter.ConvertFromString("#44FF8D00");
                        this.swatch44 = (Color)ColorConverter.ConvertFromString("#33B306B9");
                        this.swatch45 = (Color)ColorConverter.ConvertFromString("#0033FFD7");
                        this.swatch46 = (Color)ColorConverter.ConvertFromString("#4433FFD4");
                        this.swatch47 = (Color)ColorConverter.ConvertFromString("#33FF8F00");
                        this.swatch48 = (Color)ColorConverter.ConvertFromString("#447006FF");
                        this.swatch49 = (Color)ColorConverter.ConvertFromString("#FFBB06FF");
                        this.swatch50 = (Color)ColorConverter.ConvertFromString("#FFB406FF");
                        this.swatch51 = (Color)ColorConverter.ConvertFromString("#FF9F00D6");
                        // Differs from Blue's swatch52 literal only in its last hex digit.
                        this.swatch52 = (Color)ColorConverter.ConvertFromString("#111180f2");
                        this.swatch53 = (Color)ColorConverter.ConvertFromString("#373A414B");
                        this.swatch54 = (Color)ColorConverter.ConvertFromString("#33FF8D00");
                        this.swatch55 = (Color)ColorConverter.ConvertFromString("#FFF535A6");
                        this.swatch56 = (Color)ColorConverter.ConvertFromString("#332c57f8");
                        this.swatch57 = (Color)ColorConverter.ConvertFromString("#FF1E4CF8");
                        this.swatch58 = (Color)ColorConverter.ConvertFromString("#FF1436c2");
                        this.swatch59 = (Color)ColorConverter.ConvertFromString("#CC7c11c2");
                        this.swatch60 = (Color)ColorConverter.ConvertFromString("#7c11c2");
                        this.swatch61 = (Color)ColorConverter.ConvertFromString("#FFF535A6");
                        this.swatch62 = (Color)ColorConverter.ConvertFromString("#FF93046A");
                        this.swatch63 = (Color)ColorConverter.ConvertFromString("#16d296");
                        this.swatch64 = (Color)ColorConverter.ConvertFromString("#12bc87");
                        this.swatch65 = (Color)ColorConverter.ConvertFromString("#0f9d77");
                        this.swatch66 = (Color)ColorConverter.ConvertFromString("#17e3a4");
                        this.swatch67 = (Color)ColorConverter.ConvertFromString("#12cd95");
                        this.swatch68 = (Color)ColorConverter.ConvertFromString("#0eab80");
                        this.swatch69 = (Color)ColorConverter.ConvertFromString("#75fcd4");
                        this.swatch70 = (Color)ColorConverter.ConvertFromString("#63f2c3");
                        this.swatch71 = (Color)ColorConverter.ConvertFromString("#50e3b2");
                        this.swatch72 = (Color)ColorConverter.ConvertFromString("#89fce9");
                        this.swatch73 = (Color)ColorConverter.ConvertFromString("#fcfcfc");
                        this.swatch74 = (Color)ColorConverter.ConvertFromString("#FFDDDDDD");
                        this.swatch75 = (Color)ColorConverter.ConvertFromString("#f3f3f3");
                        this.swatch76 = (Color)ColorConverter.ConvertFromString("#f6f6f6");
                        this.swatch77 = (Color)ColorConverter.ConvertFromString("#f2f2f2");
                        this.swatch78 = (Color)ColorConverter.ConvertFromString("#f0f0f0");
                        this.swatch79 = (Color)ColorConverter.ConvertFromString("#8B8B8B");
                        this.swatch80 = (Color)ColorConverter.ConvertFromString("#ECECEC");
                        this.swatch81 = (Color)ColorConverter.ConvertFromString("#dedede");
                        this.swatch82 = (Color)ColorConverter.ConvertFromString("#FFDBDBDB");
                        this.swatch83 = (Color)ColorConverter.ConvertFromString("#e9e9e9");
                        this.swatch84 = (Color)ColorConverter.ConvertFromString("#d2d2d2");
                        this.swatch85 = (Color)ColorConverter.ConvertFromString("#C6C6C6");
                        this.swatch86 = (Color)ColorConverter.ConvertFromString("#8AC549");
                        this.swatch87 = (Color)ColorConverter.ConvertFromString("#F1F9E9");
                        this.swatch88 = (Color)ColorConverter.ConvertFromString("#F7FCF1");
                        this.swatch89 = (Color)ColorConverter.ConvertFromString("#a4E525");
                        this.swatch90 = (Color)ColorConverter.ConvertFromString("#CCEF9F");
                        this.swatch91 = (Color)ColorConverter.ConvertFromString("#BDEF8D");
                        this.swatch92 = (Color)ColorConverter.ConvertFromString("#486ef7");
                        this.swatch93 = (Color)ColorConverter.ConvertFromString("#0053bc");
                        this.swatch94 = (Color)ColorConverter.ConvertFromString("#4a88e8");
                        this.swatch95 = (Color)ColorConverter.ConvertFromString("#cde8ff");
                        this.swatch96 = (Color)ColorConverter.ConvertFromString("#FCFC7C");
                        this.swatch97 = (Color)ColorConverter.ConvertFromString("#F9FFA8");
                        this.swatch98 = (Color)ColorConverter.ConvertFromString("#FFFBBB");
                        this.swatch99 = (Color)ColorConverter.ConvertFromString("#FFEAEAEC");
                        this.swatch100 = (Color)ColorConverter.ConvertFromString("#FFD0D0D5");
                        this.swatch101 = (Color)ColorConverter.ConvertFromString("#FFEDEDED");
                        this.swatch102 = (Color)ColorConverter.ConvertFromString("#b600df");
                        this.swatch103 = (Color)ColorConverter.ConvertFromString("#A120B7");
                        this.swatch104 = (Color)ColorConverter.ConvertFromString("#870E8E");
                        this.swatch105 = (Color)ColorConverter.ConvertFromString("#FCD08F");
                        this.swatch106 = (Color)ColorConverter.ConvertFromString("#FCCE8B");
                        this.swatch107 = (Color)ColorConverter.ConvertFromString("#FCD08E");
                        this.swatch108 = (Color)ColorConverter.ConvertFromString("#FCCE8A");
                        this.swatch109 = (Color)ColorConverter.ConvertFromString("#FFA149");
                        this.swatch110 = (Color)ColorConverter.ConvertFromString("#E58D2B");
                        this.swatch111 = (Color)ColorConverter.ConvertFromString("#cc8238");
                        this.swatch112 = (Color)ColorConverter.ConvertFromString("#ffa54c");
                        this.swatch113 = (Color)ColorConverter.ConvertFromString("#959595");
                        this.swatch114 = (Color)ColorConverter.ConvertFromString("#8D8D8D");
                        this.swatch115 = (Color)ColorConverter.ConvertFromString("#979797");
                        this.swatch116 = (Color)ColorConverter.ConvertFromString("#93B3BA7A");
                        this.swatch117 = (Color)ColorConverter.ConvertFromString("#8E939A76");
                        this.swatch118 = (Color)ColorConverter.ConvertFromString("#959CA179");
                        this.swatch119 = (Color)ColorConverter.ConvertFromString("#EAEAEC");
                        this.swatch120 = (Color)ColorConverter.ConvertFromString("#9CE59B");
                        this.swatch121 = (Color)ColorConverter.ConvertFromString("#89E285");
                        this.swatch122 = (Color)ColorConverter.ConvertFromString("#7EE078");
                        this.swatch123 = (Color)ColorConverter.ConvertFromString("#F7BE72");
                        this.swatch124 = (Color)ColorConverter.ConvertFromString("#EDB160");
                        this.swatch125 = (Color)ColorConverter.ConvertFromString("#F8E1D3");
                        this.swatch126 = (Color)ColorConverter.ConvertFromString("#E9CBB9");
                        this.swatch127 = (Color)ColorConverter.ConvertFromString("#C0B0DC");
                        this.swatch128 = (Color)ColorConverter.ConvertFromString("#A59FC4");
                        this.swatch129 = (Color)ColorConverter.ConvertFromString("#DDD9EA");
                        this.swatch130 = (Color)ColorConverter.ConvertFromString("#CDC9DC");
                        this.swatch131 = (Color)ColorConverter.ConvertFromString("#A9BCCE");
                        this.swatch132 = (Color)ColorConverter.ConvertFromString("#8DA2AE");
                        this.swatch133 = (Color)ColorConverter.ConvertFromString("#CCD7DE");
                        this.swatch134 = (Color)ColorConverter.ConvertFromString("#D3E0E2");
                        this.swatch135 = (Color)ColorConverter.ConvertFromString("#CB6749");
                        this.swatch136 = (Color)ColorConverter.ConvertFromString("#B86C43");
                        this.swatch137 = (Color)ColorConverter.ConvertFromString("#E4D4C8");
                        this.swatch138 = (Color)ColorConverter.ConvertFromString("#D6C0B3");
                        this.swatch139 = (Color)ColorConverter.ConvertFromString("#93B89C");
                        this.swatch140 = (Color)ColorConverter.ConvertFromString("#71AA7A");
                        this.swatch141 = (Color)ColorConverter.ConvertFromString("#C5DACB");
                        this.swatch142 = (Color)ColorConverter.ConvertFromString("#B0D7BA");
                        this.swatch143 = (Color)ColorConverter.ConvertFromString("#C296B9");
                        this.swatch144 = (Color)ColorConverter.ConvertFromString("#A7639E");
                        this.swatch145 = (Color)ColorConverter.ConvertFromString("#D9C7D4");
                        this.swatch146 = (Color)ColorConverter.ConvertFromString("#C9B3C6");
                        this.swatch147 = (Color)ColorConverter.ConvertFromString("#7F9BC8");
                        this.swatch148 = (Color)ColorConverter.ConvertFromString("#6481BD");
                        this.swatch149 = (Color)ColorConverter.ConvertFromString("#C5CEE3");
                        this.swatch150 = (Color)ColorConverter.ConvertFromString("#ADB9D8");
                        this.swatch151 = (Color)ColorConverter.ConvertFromString("#c77980");
                        this.swatch152 = (Color)ColorConverter.ConvertFromString("#d98c93");
                        this.swatch153 = (Color)ColorConverter.ConvertFromString("#FFDBC1DA");
                        this.swatch154 = (Color)ColorConverter.ConvertFromString("#FFC094CC");
                        this.swatch155 = (Color)ColorConverter.ConvertFromString("#DCD1E7");
                        this.swatch156 = (Color)ColorConverter.ConvertFromString("#CEC0DB");
                        this.swatch157 = (Color)ColorConverter.ConvertFromString("#7F5283");
                        this.swatch158 = (Color)ColorConverter.ConvertFromString("#684c96");
                    }
                    break;
                // Assigns nothing, yet the mapping below still runs. For a ThemeType value outside
                // the four handled cases, each swatch keeps its previous value, default(Color) on
                // a fresh instance, and every property receives that.
                default:
                    break;
            }

            // The mapping runs after the switch whatever branch was taken, and reads only swatch
            // fields. The order of these assignments among themselves does not matter, but they
            // must come after the switch, or properties would copy swatches before they are
            // filled.
            this.PrimaryBrush = this.swatch1;
            this.PrimaryBrush1 = this.swatch3;
            // The Frm properties read swatches from every part of the palette's low range. FrmRed
            // and FrmGray2 are the two here that differ across all four themes.
            this.FrmWhite = this.swatch15;
            this.FrmRed = this.swatch5;
            this.FrmBlack = this.swatch10;
            this.FrmBlack1 = this.swatch18;
            this.FrmGray1 = this.swatch7;
            this.FrmGray2 = this.swatch4;
            this.FrmGray3 = this.swatch9;
            this.FrmGray4 = this.swatch8;
            // Sidebar-style colors: two fixed grays and swatch6, which only Green changes.
            this.SbrGray1 = this.swatch12;
            this.SbrGray2 = this.swatch17;
            this.SbrGray3 = this.swatch6;
            // Text colors copy only theme-independent swatches. TxtOrange takes swatch37 from
            // outside the swatch9–swatch28 block but is equally fixed.
            this.TxtWhite = this.swatch14;
            this.TxtBlack = this.swatch20;
            this.TxtOrange = this.swatch37;
            this.TxtGray1 = this.swatch28;
            this.TxtGray2 = this.swatch27;
            this.TxtGray3 = this.swatch24;
            this.TxtGray4 = this.swatch23;
            // InpGray1 and BorGray1/BorGray2 share sources with TagGray and with sets 8–10, so
            // editing swatch13 or swatch19 affects more than these lines.
            this.InpGray1 = this.swatch13;
            this.BorGray1 = this.swatch16;
            this.BorGray2 = this.swatch19;
            // LineGray2 duplicates FrmRed through swatch5. LineGray4 duplicates the white of
            // swatch2, so only LineGray1 has a source used by no other property.
            this.LineGray1 = this.swatch30;
            this.LineGray2 = this.swatch5;
            this.LineGray3 = this.swatch151;
            this.LineGray4 = this.swatch2;
            this.TagGray = this.swatch13;
            this.TagBlack = this.swatch22;
            // The Spf group mixes theme-dependent semi-transparent swatches (40, 44, 53) with
            // fixed ones. SpfGray4 repeats FrmBlack through swatch10.
            this.SpfWhite = this.swatch40;
            this.SpfOrange = this.swatch36;
            this.SpfGolde = this.swatch44;
            this.SpfGray1 = this.swatch53;
            this.SpfGray2 = this.swatch74;
            this.SpfGray3 = this.swatch62;
            this.SpfGray4 = this.swatch10;
            this.SpfGray5 = this.swatch73;
            this.SpfGray6 = this.swatch80;
            // First button set: swatch4 supplies the default face and all four borders, and
            // swatch14 all four foregrounds. Only the background changes between states: swatch116
            // on hover, swatch117 when pressed, swatch7 when disabled.
            this.BtnDefaultBackgound1 = this.swatch4;
            this.BtnDefaultForeground1 = this.swatch14;
            this.BtnDefaultBorderBrush1 = this.swatch4;
            this.BtnHoverBackgound1 = this.swatch116;
            this.BtnHoverForeground1 = this.swatch14;
            this.BtnHoverBorderBrush1 = this.swatch4;
            this.BtnPressBackgound1 = this.swatch117;
            this.BtnPressForeground1 = this.swatch14;
            this.BtnPressBorderBrush1 = this.swatch4;
            this.BtnDisabledBackgound1 = this.swatch7;
            this.BtnDisabledForeground1 = this.swatch14;
            this.BtnDisabledBorderBrush1 = this.swatch4;
            // Second set: hover background and hover border are both swatch122. The pressed border
            // switches to swatch123, the only swatch this set shares with set 3.
            this.BtnDefaultBackgound2 = this.swatch119;
            this.BtnDefaultForeground2 = this.swatch121;
            this.BtnDefaultBorderBrush2 = this.swatch120;
            this.BtnHoverBackgound2 = this.swatch122;
            this.BtnHoverForeground2 = this.swatch121;
            this.BtnHoverBorderBrush2 = this.swatch122;
            this.BtnPressBackgound2 = this.swatch121;
            this.BtnPressForeground2 = this.swatch121;
            this.BtnPressBorderBrush2 = this.swatch123;
            this.BtnDisabledBackgound2 = this.swatch119;
            this.BtnDisabledForeground2 = this.swatch113;
            this.BtnDisabledBorderBrush2 = this.swatch113;
            // Third set: the default border and the hover background and border all read
            // swatch123. Hover therefore shows as a filled face in the border color, while the
            // pressed border moves to swatch124.
            this.BtnDefaultBackgound3 = this.swatch125;
            this.BtnDefaultForeground3 = this.swatch126;
            this.BtnDefaultBorderBrush3 = this.swatch123;
            this.BtnHoverBackgound3 = this.swatch123;
            this.BtnHoverForeground3 = this.swatch126;
            this.BtnHoverBorderBrush3 = this.swatch123;
            this.BtnPressBackgound3 = this.swatch126;
            this.BtnPressForeground3 = this.swatch126;
            this.BtnPressBorderBrush3 = this.swatch124;
            this.BtnDisabledBackgound3 = this.swatch125;
            this.BtnDisabledForeground3 = this.swatch113;
            this.BtnDisabledBorderBrush3 = this.swatch113;
            // Fourth set: swatch128 serves as the default border and as both hover colors.
            // Pressing fills the face with swatch127, the foreground color, and the border changes
            // to swatch130.
            this.BtnDefaultBackgound4 = this.swatch129;
            this.BtnDefaultForeground4 = this.swatch127;
            this.BtnDefaultBorderBrush4 = this.swatch128;
            this.BtnHoverBackgound4 = this.swatch128;
            this.BtnHoverForeground4 = this.swatch127;
            this.BtnHoverBorderBrush4 = this.swatch128;
            this.BtnPressBackgound4 = this.swatch127;
            this.BtnPressForeground4 = this.swatch127;
            this.BtnPressBorderBrush4 = this.swatch130;
            this.BtnDisabledBackgound4 = this.swatch129;
            this.BtnDisabledForeground4 = this.swatch113;
            this.BtnDisabledBorderBrush4 = this.swatch113;
            // Fifth set: the default border equals the default face (swatch134), and hover and
            // pressed both switch face and border to swatch135. The foreground stays swatch137 in
            // every non-disabled state.
            this.BtnDefaultBackgound5 = this.swatch134;
            this.BtnDefaultForeground5 = this.swatch137;
            this.BtnDefaultBorderBrush5 = this.swatch134;
            this.BtnHoverBackgound5 = this.swatch135;
            this.BtnHoverForeground5 = this.swatch137;
            this.BtnHoverBorderBrush5 = this.swatch135;
            this.BtnPressBackgound5 = this.swatch135;
            this.BtnPressForeground5 = this.swatch137;
            this.BtnPressBorderBrush5 = this.swatch135;
            this.BtnDisabledBackgound5 = this.swatch134;
            this.BtnDisabledForeground5 = this.swatch113;
            this.BtnDisabledBorderBrush5 = this.swatch113;
            // Sixth set: it starts from the same face as set 5 but with a swatch132 border and a
            // swatch138 foreground. On press, face and text both become swatch137 and the border
            // returns to swatch134.
            this.BtnDefaultBackgound6 = this.swatch134;
            this.BtnDefaultForeground6 = this.swatch138;
            this.BtnDefaultBorderBrush6 = this.swatch132;
            this.BtnHoverBackgound6 = this.swatch132;
            this.BtnHoverForeground6 = this.swatch137;
            this.BtnHoverBorderBrush6 = this.swatch132;
            this.BtnPressBackgound6 = this.swatch137;
            this.BtnPressForeground6 = this.swatch137;
            this.BtnPressBorderBrush6 = this.swatch134;
            this.BtnDisabledBackgound6 = this.swatch134;
            this.BtnDisabledForeground6 = this.swatch113;
            this.BtnDisabledBorderBrush6 = this.swatch113;
            // Seventh set: swatch141 is the default face and border and the pressed border. Hover
            // uses swatch139 for both face and border, and press fills the face with the
            // foreground color swatch140.
            this.BtnDefaultBackgound7 = this.swatch141;
            this.BtnDefaultForeground7 = this.swatch140;
            this.BtnDefaultBorderBrush7 = this.swatch141;
            this.BtnHoverBackgound7 = this.swatch139;
            this.BtnHoverForeground7 = this.swatch140;
            this.BtnHoverBorderBrush7 = this.swatch139;
            this.BtnPressBackgound7 = this.swatch140;
            this.BtnPressForeground7 = this.swatch140;
            this.BtnPressBorderBrush7 = this.swatch141;
            this.BtnDisabledBackgound7 = this.swatch141;
            this.BtnDisabledForeground7 = this.swatch113;
            this.BtnDisabledBorderBrush7 = this.swatch113;
            // Eighth set: the default foreground is swatch143, which also becomes the pressed
            // face. The pressed text switches to swatch19, and hover text comes from the
            // theme-dependent swatch66.
            this.BtnDefaultBackgound8 = this.swatch146;
            this.BtnDefaultForeground8 = this.swatch143;
            this.BtnDefaultBorderBrush8 = this.swatch144;
            this.BtnHoverBackgound8 = this.swatch145;
            this.BtnHoverForeground8 = this.swatch66;
            this.BtnHoverBorderBrush8 = this.swatch145;
            this.BtnPressBackgound8 = this.swatch143;
            this.BtnPressForeground8 = this.swatch19;
            this.BtnPressBorderBrush8 = this.swatch146;
            this.BtnDisabledBackgound8 = this.swatch146;
            this.BtnDisabledForeground8 = this.swatch113;
            this.BtnDisabledBorderBrush8 = this.swatch113;
            // Ninth set: the border stays swatch147 in both the default and hover states. Pressing
            // fills the face with the default foreground swatch148 and draws text in swatch19.
            this.BtnDefaultBackgound9 = this.swatch150;
            this.BtnDefaultForeground9 = this.swatch148;
            this.BtnDefaultBorderBrush9 = this.swatch147;
            this.BtnHoverBackgound9 = this.swatch149;
            this.BtnHoverForeground9 = this.swatch148;
            this.BtnHoverBorderBrush9 = this.swatch147;
            this.BtnPressBackgound9 = this.swatch148;
            this.BtnPressForeground9 = this.swatch19;
            this.BtnPressBorderBrush9 = this.swatch150;
            this.BtnDisabledBackgound9 = this.swatch150;
            this.BtnDisabledForeground9 = this.swatch113;
            this.BtnDisabledBorderBrush9 = this.swatch113;
            // Tenth set: the default and hover text and the pressed face all copy swatch5, so they
            // share one theme-dependent color. The default border comes from swatch49 and the
            // hover border from swatch153. The disabled state reuses the default face swatch152
            // with swatch113 text and border.
            this.BtnDefaultBackgound10 = this.swatch152;
            this.BtnDefaultForeground10 = this.swatch5;
            this.BtnDefaultBorderBrush10 = this.swatch49;
            this.BtnHoverBackgound10 = this.swatch154;
            this.BtnHoverForeground10 = this.swatch5;
            this.BtnHoverBorderBrush10 = this.swatch153;
            this.BtnPressBackgound10 = this.swatch5;
            this.BtnPressForeground10 = this.swatch19;
            this.BtnPressBorderBrush10 = this.swatch152;
            this.BtnDisabledBackgound10 = this.swatch152;
            this.BtnDisabledForeground10 = this.swatch113;
            this.BtnDisabledBorderBrush10 = this.swatch113;
        }
    }
}
