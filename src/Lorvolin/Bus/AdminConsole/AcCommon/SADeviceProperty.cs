using System;
using System.Collections.Generic;

namespace Lorvolin.Bus.AdminConsole.AcCommon
{
    /// <summary>
    /// Static model table: the names that devices report and firmware files carry, with their
    /// device kind and model number.
    /// </summary>
    public static class SADeviceProperty
    {
        #region Field
        private static Dictionary<string, KeyValuePair<SystemAdmin.eSaDeviceKinds, int>> s_ModelByName =
            new Dictionary<string, KeyValuePair<SystemAdmin.eSaDeviceKinds, int>>(StringComparer.OrdinalIgnoreCase);
        private static Dictionary<SystemAdmin.eSaDeviceKinds, Dictionary<int, string>> s_NameByModel =
            new Dictionary<SystemAdmin.eSaDeviceKinds, Dictionary<int, string>>();
        #endregion

        #region Method
        /// <summary>
        /// Builds the model table from the model enums of SystemAdmin. Model names are not
        /// translated, so the wording is not read.
        /// </summary>
        public static void CreateStaticVariableData(WordingCtrl wordCtrl)
        {
            s_ModelByName.Clear();
            s_NameByModel.Clear();
            AddModels(SystemAdmin.eSaDeviceKinds.Recorder, typeof(SystemAdmin.ModelRecorder));
            AddModels(SystemAdmin.eSaDeviceKinds.Camera, typeof(SystemAdmin.ModelCamera));
            AddModels(SystemAdmin.eSaDeviceKinds.Encoder, typeof(SystemAdmin.ModelEncoder));
        }

        private static void AddModels(SystemAdmin.eSaDeviceKinds kind, Type modelEnum)
        {
            Dictionary<int, string> names = new Dictionary<int, string>();
            foreach (object model in Enum.GetValues(modelEnum))
            {
                names[(int)model] = model.ToString();
                s_ModelByName[model.ToString()] = new KeyValuePair<SystemAdmin.eSaDeviceKinds, int>(kind, (int)model);
            }
            s_NameByModel[kind] = names;
        }

        /// <summary>
        /// Finds the kind and number of a model name; false for an unknown name.
        /// </summary>
        public static bool FindModel(string modelName, ref int devType, ref int modelNo)
        {
            KeyValuePair<SystemAdmin.eSaDeviceKinds, int> model;
            if (null == modelName || !s_ModelByName.TryGetValue(modelName.Trim(), out model))
            {
                return false;
            }
            devType = (int)model.Key;
            modelNo = model.Value;
            return true;
        }

        /// <summary>
        /// The name of a model; back cameras share the camera table. Empty for an unknown model.
        /// </summary>
        public static string FindModelName(SystemAdmin.eSaDeviceKinds kind, int modelNo)
        {
            if (SystemAdmin.eSaDeviceKinds.BackCamera == kind)
            {
                kind = SystemAdmin.eSaDeviceKinds.Camera;
            }
            Dictionary<int, string> names;
            string name;
            if (s_NameByModel.TryGetValue(kind, out names) && names.TryGetValue(modelNo, out name))
            {
                return name;
            }
            return string.Empty;
        }
        #endregion
    }
}
