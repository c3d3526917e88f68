/*
 * Stores an int as the string of the value plus DataManager.RandomInt and subtracts that offset
 * again on each read.
 */
using UnityEngine;

namespace Assets.Scripts.Tools.LockedData
{
    public class LockedInt
    {
        private string _value;

        public int Value
        {
            get
            {
                if (string.IsNullOrEmpty(_value))
                {
                    _value =
                        (Controllers.MainManagers.DataManager.RandomInt).ToString();
                    return 0;
                }

                // With RandomInt 1000, setting 5 stores "1005" and this returns 5; RandomInt must
                // not change between set and get.
                return int.Parse(_value) - Controllers.MainManagers.DataManager.RandomInt;
            }
            set
            {
                _value = (value + Controllers.MainManagers.DataManager.RandomInt).ToString();
            }
        }
    }
}
