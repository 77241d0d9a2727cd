/*
 * Holds one entry that can sit in a left and a right list: its item type, key name, displayed
 * text, a position in each list, whether it is on the right side, and whether it is user-defined.
 * GetAllValues writes an entry as a fixed-offset string that the string constructor parses back,
 * though the ascending flag is not part of that string. CompareTo sorts by the position of the
 * side this item is on, while ListItemComparer always sorts by the right position. Equals also
 * accepts a boxed ItemType, and the hash uses the type alone so both cases stay consistent in
 * hashed collections.
 */
using System;
using System.Collections.Generic;

namespace BranoTec
{
    public class ListItem : IComparable
    {
        private ItemType myItemType;
        private string myName;
        private string myTranslatedName;
        private int myLeftPosition;
        private int myRightPosition;
        /// <summary>
        /// Filled from the rightSide constructor argument and decides which of the two positions
        /// CompareTo uses.
        /// </summary>
        private bool myIsSelected;
        private bool myIsUserDefined;
        /// <summary>
        /// Set only by the copy constructor and the (type, ascending) constructor; Equals compares
        /// it, but GetAllValues does not write it, so it returns to false after a round trip
        /// through the string form.
        /// </summary>
        private bool myAscending;

        public enum DimensionViewType
        {
            BOTTOM_AND_FRONT,
            FRONT,
            BOTTOM
        }

        public enum ItemType
        {
            PROFILE,
            PART_POS,
            ASS_POS,
            AMOUNT,
            LENGTH_NETTO,
            LENGTH_NETTO_SUM,
            LENGTH_GROSS,
            LENGTH_GROSS_SUM, 
            SURFACE,
            SURFACE_SUM,
            WEIGHT,
            WEIGHT_SUM,
            MATERIAL,
            FINISH,
            CROSS_SECTION_IMAGES,
            HAS_HOLES,
            HAS_CUTS,
            FACE_AREA_NETTO,
            FACE_AREA_NETTO_SUM,
            FACE_AREA_GROSS,
            FACE_AREA_GROSS_SUM,
            VOLUME,
            VOLUME_SUM,
            NAME,
            CLASS_ATTR,
            ANGLES,
            USER_DEFINED,
            PART_PHASE,
            VIEW_TOP_START,
            VIEW_TOP_END,
            VIEW_FRONT_START,
            VIEW_FRONT_END,
            VIEW_BOTTOM_START,
            VIEW_BOTTOM_END,
            VIEW_BACK_START,
            VIEW_BACK_END,
            DEFAULT_SORT_ITEM
            
        }

        /// <summary>
        /// Indexed by (int)ItemType, so the order must follow the enum; DEFAULT_SORT_ITEM has no
        /// entry.
        /// </summary>
        public static string[] ListBoxAlblItems = {
                                                      "PROFILE_TEXT", "PART_POS_TEXT",
                                                      "ASS_POS_TEXT", "AMOUNT_TEXT", "LENGTH_NETTO_TEXT",
                                                      "LENGTH_NETTO_SUM_TEXT", "LENGTH_GROSS_TEXT", "LENGTH_GROSS_SUM_TEXT", 
													  "SURFACE_TEXT", "SURFACE_SUM_TEXT", "WEIGHT_TEXT",
                                                      "WEIGHT_SUM_TEXT", "MATERIAL_TEXT", "FINISH_TEXT",
                                                      "CROSS_SECTION_IMAGES_TEXT", "HAS_HOLES_TEXT", "HAS_CUTS_TEXT", "FACE_AREA_NETTO_TEXT",
                                                      "FACE_AREA_NETTO_SUM_TEXT", "FACE_AREA_GROSS_TEXT", "FACE_AREA_GROSS_SUM_TEXT",
                                                      "VOLUME_TEXT", "VOLUME_SUM_TEXT", "NAME_TEXT",
                                                      "CLASS_ATTR_TEXT", "ANGLES", "USER_DEFINED_TEXT",
                                                      "PART_PHASE_TEXT", "VIEW_TOP_START_TEXT", "VIEW_TOP_END_TEXT",
                                                      "VIEW_FRONT_START_TEXT","VIEW_FRONT_END_TEXT", "VIEW_BOTTOM_START_TEXT",
                                                      "VIEW_BOTTOM_END_TEXT", "VIEW_BACK_START_TEXT", "VIEW_BACK_END_TEXT"
                                                  };
        #region properties
        
        public ItemType type
        {
            get { return myItemType; }
            set { myItemType = value; }
        }

        public string name
        {
            get { return myName; }
            set { myName = value; }
        }

        public string translatedName
        {
            get { return myTranslatedName; }
            set { myTranslatedName = value; }
        }

        public int leftPosition
        {
            get { return myLeftPosition; }
            set { myLeftPosition = value; }
        }

        public int rightPosition
        {
            get { return myRightPosition; }
            set { myRightPosition = value; }
        }

        public bool selected
        {
            get { return myIsSelected; }
            set { myIsSelected = value; }
        }

        public bool userDefined
        {
            get { return myIsUserDefined; }
            set { myIsUserDefined = value; }
        }

        public bool ascending
        {
            get { return myAscending; }
            set { myAscending = value; }
        }

        #endregion

        #region constructors

        /// <summary>
        /// The rightSide argument is stored as selected; ascending keeps its default of false.
        /// </summary>
        public ListItem(ItemType type, string name, string translatedName,  int leftPosition, int rightPosition, bool rightSide, bool userDefined)
        {
            this.type = type;
            this.name = name;
            this.translatedName = translatedName;
            this.leftPosition = leftPosition;
            this.rightPosition = rightPosition;
            this.selected = rightSide;
            this.userDefined = userDefined;
        }

        /// <summary>
        /// Copies all eight fields; the strings are shared references, which is harmless because
        /// strings are immutable.
        /// </summary>
        public ListItem(ListItem item)
        {
            this.type = item.type;
            this.name = item.name;
            this.translatedName = item.translatedName;
            this.leftPosition = item.leftPosition;
            this.rightPosition = item.rightPosition;
            this.selected = item.selected;
            this.userDefined = item.userDefined;
            this.ascending = item.ascending;
        }

        /// <summary>
        /// Sets only type and ascending, so name and translatedName stay null, both positions are 0
        /// and ToString returns null.
        /// </summary>
        public ListItem(ItemType type, bool ascending)
        {
            this.type = type;
            this.ascending = ascending;
        }

        /// <summary>
        /// Parses the GetAllValues layout: char 0 is the side flag, char 2 the user-defined flag,
        /// chars 4-5 the left position, chars 7-8 the right position, and the name starts at char
        /// 10. For example, "T_F_03_07_" gives selected true, userDefined false, left 3 and right
        /// 7. A null or empty string leaves everything except type at its default, while a string
        /// shorter than 9 chars or with non-digits at the positions makes Substring or int.Parse
        /// throw.
        /// </summary>
        public ListItem(ItemType type, string itemString, Form1 parent)
        {
                this.type = type;
                if (!string.IsNullOrEmpty(itemString))
                {
                    leftPosition = int.Parse(itemString.Substring(4, 2));
                    rightPosition = int.Parse(itemString.Substring(7, 2));
                    selected = itemString[0] == 'T';
                    userDefined = itemString[2] == 'T';
                    if (!userDefined)
                    {
                        // The key comes from the type's index; DEFAULT_SORT_ITEM is 36, one past
                        // the 36-entry array, so a non-user-defined string with that type throws
                        // IndexOutOfRangeException.
                        name = ListBoxAlblItems[(int)type];
                        // The displayed text comes from the parent form's localization lookup,
                        // keyed by the array entry.
                        translatedName = parent.CSLocalization.GetText(name);
                    }
                    else
                    {
                        // For user-defined items the name is everything after offset 10, less
                        // the "_OFF" suffix that GetAllValues writes.
                        name = itemString.Substring(10);
                        // For example, "T_T_03_07_Weld_OFF" yields the name "Weld", which is also
                        // used as the displayed text since user-defined names are not translated.
                        if (name.EndsWith("_OFF"))
                            name = name.Substring(0, name.Length - 4);
                        translatedName = name;
                    }
                    
                }

        }

        #endregion

        #region instance_methods
        /// <summary>
        /// Only this item's selected flag picks the key; the other item's side is ignored. For
        /// example, a selected item with right 2 compared with one having right 5 returns -1
        /// whatever their left positions are. A non-ListItem argument throws InvalidCastException.
        /// </summary>
        public int CompareTo(object other)
        {
            if (this.selected == true)
            {
                return this.rightPosition.CompareTo(((ListItem)other).rightPosition);
            }
            else
            {
                return this.leftPosition.CompareTo(((ListItem)other).leftPosition);
            }
        }

        #endregion

        #region overrides
        /// <summary>
        /// The type check is exact, so subclasses never compare equal. For a ListItem, every field
        /// except leftPosition must match. For a boxed ItemType, only the type is compared, so an
        /// item of type NAME equals ItemType.NAME. Null and all other types give false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj != null)
            {
                if (obj.GetType() == typeof(ListItem))
                {
                    if (type == ((ListItem)obj).type &&
                        name == ((ListItem)obj).name &&
                        ascending == ((ListItem)obj).ascending &&
                        translatedName == ((ListItem)obj).translatedName &&
                        rightPosition == ((ListItem)obj).rightPosition && 
                        selected == ((ListItem)obj).selected)
                    {
                        if (userDefined == ((ListItem)obj).userDefined)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (obj.GetType() == typeof(ItemType))
                {
                    if (type == (ItemType)obj) return true;
                    return false;
                }
                else
                {
                    return false;
                }
            }
            else return false;
        }

        /// <summary>
        /// Hashes the type alone, which equal items (and an equal boxed ItemType) share.
        /// </summary>
        public override int GetHashCode()
        {
            return type.GetHashCode();
        }

        /// <summary>
        /// List controls show this text, so an item with no translated name displays as empty.
        /// </summary>
        public override string ToString()
        {
            return translatedName;
        }

        /// <summary>
        /// Each position is padded to two digits and fields are joined by "_". For example,
        /// selected, user-defined, left 3, right 7 and name "Weld" give "T_T_03_07_Weld_OFF", while
        /// a non-user-defined item ends in a bare "_" with no name.
        /// </summary>
        public string GetAllValues()
        {
            return (selected ? "T" : "F") + "_" + (userDefined ? "T" : "F") + "_" + leftPosition.ToString("00") + "_" + rightPosition.ToString("00") + "_" + (userDefined ? name + "_OFF" : "");
        }

        #endregion
    }

    /// <summary>
    /// Unlike ListItem.CompareTo, this comparer ignores the selected flag.
    /// </summary>
    public class ListItemComparer : System.Collections.Generic.IComparer<ListItem>
    {
        public ListItemComparer()
        { }
        /// <summary>
        /// Orders by right-side position; equal positions compare as 0.
        /// </summary>
        public int Compare(ListItem itemA, ListItem itemB)
        {
            return itemA.rightPosition.CompareTo(itemB.rightPosition);
        }
    }

}
