public static partial class Units {

    public partial record Player1Units {
        /// <summary>
        /// Player 1's set, marked on the field by upper-case characters; the cleric option is
        /// mapped to FieldUnit so all three arguments share one unit type for the base.
        /// </summary>
        public Player1Units() : base(
            UnitFromStats(User.Player1, UnitName.Warrior, 'W'),
            UnitFromStats(User.Player1, UnitName.Archer, 'A'),
            CreateClericUnit(User.Player1, 'C').Map<FieldUnit>(cleric => cleric)) { }
    }

    public partial record Player2Units {
        /// <summary>
        /// The same three units for Player 2, told apart on the field by lower-case characters.
        /// </summary>
        public Player2Units() : base(
            UnitFromStats(User.Player2, UnitName.Warrior, 'w'),
            UnitFromStats(User.Player2, UnitName.Archer, 'a'),
            CreateClericUnit(User.Player2, 'c').Map<FieldUnit>(cleric => cleric)) { }
    }
}
