/*
 * Holds a weekly check schedule: lists of mail addresses (to, cc, bcc), plus per-day entries
 * (anyday and each weekday) that hold lists of from/to time ranges. Each of the three classes
 * follows the same pattern. IsNull tells whether anything is set. Merge overlays another instance
 * index by index. The static ToBeSaved builds a new pruned instance from k2SettingsRef, k2Settings
 * and k2SettingsCurr. ToBeSaved descends from service to K2eMailAddress and K2CheckServiceDay,
 * then to K2CheckServiceTime, then to K2SettingsAPI for each TimeSpan. The same bChanged reference
 * is threaded through every call, and each level's m_SameAsReference result is read by its parent.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace K2Data
{
    /// <summary>
    /// Root of the schedule tree; every member is optional and null means "not set", which IsNull
    /// and ToBeSaved rely on.
    /// </summary>
    public class K2CheckWinService
    {
        /// <summary>
        /// Set only by ToBeSaved on the instance it returns and read by callers of ToBeSaved;
        /// marked JsonIgnore so it never reaches the serialized JSON.
        /// </summary>
        [JsonIgnore]
        public bool m_SameAsReference = false;

        /// <summary>
        /// Null until something is added or assigned; AddTo and Merge swap in an empty array first
        /// so Append has a sequence to extend.
        /// </summary>
        public IEnumerable<K2eMailAddress> to { get; set; } = null;
        /// <summary>
        /// Append returns a new sequence rather than changing the old one, so the result must be
        /// stored back into the property. For example, two AddTo calls on a null list give a
        /// two-element sequence.
        /// </summary>
        public void AddTo(K2eMailAddress address)
        {
            if (to == null)
                to = new K2eMailAddress[0];
            to = to.Append(address);
        }
        /// <summary>
        /// Same null-until-used rule and add pattern as to.
        /// </summary>
        public IEnumerable<K2eMailAddress> cc { get; set; } = null;
        public void AddCC(K2eMailAddress address)
        {
            if (cc == null)
                cc = new K2eMailAddress[0];
            cc = cc.Append(address);
        }
        /// <summary>
        /// Same pattern as to and cc.
        /// </summary>
        public IEnumerable<K2eMailAddress> bcc { get; set; } = null;
        public void AddBCC(K2eMailAddress address)
        {
            if (bcc == null)
                bcc = new K2eMailAddress[0];
            bcc = bcc.Append(address);
        }
        /// <summary>
        /// anyday sits beside the seven named days; none of these methods gives it priority over a
        /// named day, as each is handled separately.
        /// </summary>
        public K2CheckServiceDay anyday { get; set; } = null;
        public K2CheckServiceDay monday { get; set; } = null;
        public K2CheckServiceDay tuesday { get; set; } = null;
        public K2CheckServiceDay wednesday { get; set; } = null;
        public K2CheckServiceDay thursday { get; set; } = null;
        public K2CheckServiceDay friday { get; set; } = null;
        public K2CheckServiceDay saturday { get; set; } = null;
        public K2CheckServiceDay sunday { get; set; } = null;

        /// <summary>
        /// Returns false as soon as any address list has an element or any day holds at least one
        /// time. An empty list counts the same as a null one, so a service with only empty arrays
        /// is treated as null.
        /// </summary>
        public bool IsNull()
        {
            if (to != null && to.Count() > 0)
                return false;
            if (cc != null && cc.Count() > 0)
                return false;
            if (bcc != null && bcc.Count() > 0)
                return false;
            if (anyday != null && !anyday.IsNull())
                return false;
            if (monday != null && !monday.IsNull())
                return false;
            if (tuesday != null && !tuesday.IsNull())
                return false;
            if (wednesday != null && !wednesday.IsNull())
                return false;
            if (thursday != null && !thursday.IsNull())
                return false;
            if (friday != null && !friday.IsNull())
                return false;
            if (saturday != null && !saturday.IsNull())
                return false;
            if (sunday != null && !sunday.IsNull())
                return false;
            return true;
        }

        /// <summary>
        /// Builds the instance to persist by comparing the three inputs field by field. The result
        /// is null when nothing survives pruning. Otherwise its m_SameAsReference says whether it
        /// matches k2SettingsRef throughout. bChanged is passed by reference into every child
        /// ToBeSaved call, so all of them share one flag.
        /// </summary>
        internal static K2CheckWinService ToBeSaved(K2CheckWinService k2SettingsRef,
                                                    bool bIgnoreRef,
                                                    K2CheckWinService k2Settings,
                                                    K2CheckWinService k2SettingsCurr,
                                                    ref bool bChanged)
        {
            // Substituting empty instances for null inputs lets every later access read fields
            // directly without repeated null checks on the three inputs.
            if (k2SettingsRef == null)
                k2SettingsRef = new K2CheckWinService();
            if (k2Settings == null)
                k2Settings = new K2CheckWinService();
            if (k2SettingsCurr == null)
                k2SettingsCurr = new K2CheckWinService();

            // Starts empty; each block below fills one field, and a field stays null when its
            // block produces nothing.
            K2CheckWinService toBeSaved = new K2CheckWinService();

            // Service: to
            {
                // The loop runs over the longest of the three lists so no index is missed. For
                // example, with k2Settings.to holding 2 addresses, k2SettingsRef.to holding 3 and
                // k2SettingsCurr.to holding 1, iCount is 3, and at index 2 only the reference
                // element is non-null.
                int iCount = 0;
                if (k2Settings.to != null)
                    iCount = k2Settings.to.Count();
                if (k2SettingsRef.to != null && k2SettingsRef.to.Count() > iCount)
                    iCount = k2SettingsRef.to.Count();
                if (k2SettingsCurr.to != null && k2SettingsCurr.to.Count() > iCount)
                    iCount = k2SettingsCurr.to.Count();
                // When all three lists are null or empty, toBeSaved.to stays null.
                if (iCount > 0)
                {
                    // Empty array first so Append has something to extend.
                    toBeSaved.to = new K2eMailAddress[0];
                    bool bAllAsReferences = true;
                    for (int i = 0; i < iCount; i++)
                    {
                        // Each address is paired by position across the three lists, with null
                        // standing in where a list is shorter. Here the flag argument is the
                        // constant true rather than bIgnoreRef, unlike the day calls further down.
                        var element = K2eMailAddress.ToBeSaved((k2SettingsRef.to != null && i < k2SettingsRef.to.Count()) ? k2SettingsRef.to.ElementAt(i) : null,
                                                               true,
                                                               (k2Settings.to != null && i < k2Settings.to.Count()) ? k2Settings.to.ElementAt(i) : null,
                                                               (k2SettingsCurr.to != null && i < k2SettingsCurr.to.Count()) ? k2SettingsCurr.to.ElementAt(i) : null,
                                                               ref bChanged);
                        // Null results are dropped rather than kept as gaps, so later elements
                        // move up. If index 0 yields null and index 1 yields an address, that
                        // address is saved at index 0, and Merge will later pair it with index 0.
                        if (element != null)
                        {
                            toBeSaved.to = toBeSaved.to.Append(element);
                            // One address that differs from its reference is enough to keep the
                            // list.
                            bAllAsReferences &= element.m_SameAsReference;
                        }
                    }
                    // When every surviving address matches its reference, or none survived, the
                    // whole list is dropped so only k2SettingsRef supplies it.
                    if (bAllAsReferences)
                        toBeSaved.to = null;
                }
            }
            // Service: cc
            {
                // Same longest-list pairing and pruning as the to block, applied to cc.
                int iCount = 0;
                if (k2Settings.cc != null)
                    iCount = k2Settings.cc.Count();
                if (k2SettingsRef.cc != null && k2SettingsRef.cc.Count() > iCount)
                    iCount = k2SettingsRef.cc.Count();
                if (k2SettingsCurr.cc != null && k2SettingsCurr.cc.Count() > iCount)
                    iCount = k2SettingsCurr.cc.Count();
                if (iCount > 0)
                {
                    toBeSaved.cc = new K2eMailAddress[0];
                    bool bAllAsReferences = true;
                    for (int i = 0; i < iCount; i++)
                    {
                        var element = K2eMailAddress.ToBeSaved((k2SettingsRef.cc != null && i < k2SettingsRef.cc.Count()) ? k2SettingsRef.cc.ElementAt(i) : null,
                            true,
                            (k2Settings.cc != null && i < k2Settings.cc.Count()) ? k2Settings.cc.ElementAt(i) : null,
                            (k2SettingsCurr.cc != null && i < k2SettingsCurr.cc.Count()) ? k2SettingsCurr.cc.ElementAt(i) : null,
                            ref bChanged);
                        if (element != null)
                        {
                            toBeSaved.cc = toBeSaved.cc.Append(element);
                            bAllAsReferences &= element.m_SameAsReference;
                        }
                    }
                    if (bAllAsReferences)
                        toBeSaved.cc = null;
                }
            }
            // Service: bcc
            {
                // Same as to and cc, applied to bcc.
                int iCount = 0;
                if (k2Settings.bcc != null)
                    iCount = k2Settings.bcc.Count();
                if (k2SettingsRef.bcc != null && k2SettingsRef.bcc.Count() > iCount)
                    iCount = k2SettingsRef.bcc.Count();
                if (k2SettingsCurr.bcc != null && k2SettingsCurr.bcc.Count() > iCount)
                    iCount = k2SettingsCurr.bcc.Count();
                if (iCount > 0)
                {
                    toBeSaved.bcc = new K2eMailAddress[0];
                    bool bAllAsReferences = true;
                    for (int i = 0; i < iCount; i++)
                    {
                        var element = K2eMailAddress.ToBeSaved((k2SettingsRef.bcc != null && i < k2SettingsRef.bcc.Count()) ? k2SettingsRef.bcc.ElementAt(i) : null,
                            true,
                            (k2Settings.bcc != null && i < k2Settings.bcc.Count()) ? k2Settings.bcc.ElementAt(i) : null,
                            (k2SettingsCurr.bcc != null && i < k2SettingsCurr.bcc.Count()) ? k2SettingsCurr.bcc.ElementAt(i) : null,
                            ref bChanged);
                        if (element != null)
                        {
                            toBeSaved.bcc = toBeSaved.bcc.Append(element);
                            bAllAsReferences &= element.m_SameAsReference;
                        }
                    }
                    if (bAllAsReferences)
                        toBeSaved.bcc = null;
                }
            }
            // Service: anyday
            {
                // Days, unlike addresses, receive the caller's bIgnoreRef. Each day reduces to a
                // single object or null, so there is no list to prune here.
                toBeSaved.anyday = K2CheckServiceDay.ToBeSaved(k2SettingsRef.anyday,
                                               bIgnoreRef,
                                               k2Settings.anyday,
                                               k2SettingsCurr.anyday,
                                               ref bChanged);
            }
            // Service: monday
            {
                toBeSaved.monday = K2CheckServiceDay.ToBeSaved(k2SettingsRef.monday,
                                               bIgnoreRef,
                                               k2Settings.monday,
                                               k2SettingsCurr.monday,
                                               ref bChanged);
            }
            // Service: tuesday
            {
                toBeSaved.tuesday = K2CheckServiceDay.ToBeSaved(k2SettingsRef.tuesday,
                                               bIgnoreRef,
                                               k2Settings.tuesday,
                                               k2SettingsCurr.tuesday,
                                               ref bChanged);
            }
            // Service: wednesday
            {
                toBeSaved.wednesday = K2CheckServiceDay.ToBeSaved(k2SettingsRef.wednesday,
                                               bIgnoreRef,
                                               k2Settings.wednesday,
                                               k2SettingsCurr.wednesday,
                                               ref bChanged);
            }
            // Service: thursday
            {
                toBeSaved.thursday = K2CheckServiceDay.ToBeSaved(k2SettingsRef.thursday,
                                               bIgnoreRef,
                                               k2Settings.thursday,
                                               k2SettingsCurr.thursday,
                                               ref bChanged);
            }
            // Service: friday
            {
                toBeSaved.friday = K2CheckServiceDay.ToBeSaved(k2SettingsRef.friday,
                                               bIgnoreRef,
                                               k2Settings.friday,
                                               k2SettingsCurr.friday,
                                               ref bChanged);
            }
            // Service: saturday
            {
                toBeSaved.saturday = K2CheckServiceDay.ToBeSaved(k2SettingsRef.saturday,
                                               bIgnoreRef,
                                               k2Settings.saturday,
                                               k2SettingsCurr.saturday,
                                               ref bChanged);
            }
            // Service: sunday
            {
                toBeSaved.sunday = K2CheckServiceDay.ToBeSaved(k2SettingsRef.sunday,
                                               bIgnoreRef,
                                               k2Settings.sunday,
                                               k2SettingsCurr.sunday,
                                               ref bChanged);
            }

            // Service: is null?
            if (toBeSaved.IsNull())
                return null;

            // This point is only reached when something survived, because a fully empty toBeSaved
            // was returned as null just above. A day counts as matching if it is null here and
            // also null in k2SettingsRef, or if it is non-null and flagged as matching. If a day
            // is null here but set in k2SettingsRef, the whole flag becomes false.
            toBeSaved.m_SameAsReference = (bIgnoreRef &&
                                                 ((toBeSaved.anyday == null && k2SettingsRef.anyday == null) || (toBeSaved.anyday != null && toBeSaved.anyday.m_SameAsReference)) &&
                                                 ((toBeSaved.monday == null && k2SettingsRef.monday == null) || (toBeSaved.monday != null && toBeSaved.monday.m_SameAsReference)) &&
                                                 ((toBeSaved.tuesday == null && k2SettingsRef.tuesday == null) || (toBeSaved.tuesday != null && toBeSaved.tuesday.m_SameAsReference)) &&
                                                 ((toBeSaved.wednesday == null && k2SettingsRef.wednesday == null) || (toBeSaved.wednesday != null && toBeSaved.wednesday.m_SameAsReference)) &&
                                                 ((toBeSaved.thursday == null && k2SettingsRef.thursday == null) || (toBeSaved.thursday != null && toBeSaved.thursday.m_SameAsReference)) &&
                                                 ((toBeSaved.friday == null && k2SettingsRef.friday == null) || (toBeSaved.friday != null && toBeSaved.friday.m_SameAsReference)) &&
                                                 ((toBeSaved.saturday == null && k2SettingsRef.saturday == null) || (toBeSaved.saturday != null && toBeSaved.saturday.m_SameAsReference)) &&
                                                 ((toBeSaved.sunday == null && k2SettingsRef.sunday == null) || (toBeSaved.sunday != null && toBeSaved.sunday.m_SameAsReference)));
            // Address lists that were already pruned to null skip this check. A list that was kept
            // still contains at least one address that differs from its reference, so this loop
            // clears the flag.
            if (toBeSaved.m_SameAsReference && toBeSaved.to != null)
            {
                foreach (var eMailAddress in toBeSaved.to)
                    if (eMailAddress == null || !eMailAddress.m_SameAsReference)
                        toBeSaved.m_SameAsReference = false;
            }
            if (toBeSaved.m_SameAsReference && toBeSaved.cc != null)
            {
                foreach (var eMailAddress in toBeSaved.cc)
                    if (eMailAddress == null || !eMailAddress.m_SameAsReference)
                        toBeSaved.m_SameAsReference = false;
            }
            if (toBeSaved.m_SameAsReference && toBeSaved.bcc != null)
            {
                foreach (var eMailAddress in toBeSaved.bcc)
                    if (eMailAddress == null || !eMailAddress.m_SameAsReference)
                        toBeSaved.m_SameAsReference = false;
            }

            // Returned with m_SameAsReference set; the flag is not written into JSON because of
            // JsonIgnore.
            return toBeSaved;
        }

        /// <summary>
        /// Leaves every member null, which IsNull reports as true.
        /// </summary>
        public K2CheckWinService() { }
        /// <summary>
        /// Starts as a copy of refCheck. Day, address and time items get new instances, so later
        /// merges into this copy leave refCheck as it is.
        /// </summary>
        public K2CheckWinService(K2CheckWinService refCheck)
        {
            Merge(refCheck);
        }

        /// <summary>
        /// Overlays envCheck onto this instance. A null list or day in envCheck changes nothing.
        /// Addresses present on both sides are merged in place at the same index. Extra envCheck
        /// addresses are appended as new copies. Existing elements beyond envCheck's length are
        /// kept.
        /// </summary>
        public void Merge(K2CheckWinService envCheck)
        {
            // A null argument leaves the instance unchanged, which is why the copy constructor
            // accepts null.
            if(envCheck != null)
            {
                if (envCheck.to != null)
                {
                    // Created empty so the index loop can append into it.
                    if (to == null)
                        to = new K2eMailAddress[0];
                    for (int i = 0; i < envCheck.to.Count(); i++)
                    {
                        // Pairing is by position only. With 2 addresses here and 3 in envCheck,
                        // indexes 0 and 1 are merged into the existing objects, and index 2 is
                        // copied with the K2eMailAddress copy constructor.
                        if (i < to.Count())
                            to.ElementAt(i).Merge(envCheck.to.ElementAt(i));
                        else
                            to = to.Append(new K2eMailAddress(envCheck.to.ElementAt(i)));
                    }
                }
                if (envCheck.cc != null)
                {
                    if (cc == null)
                        cc = new K2eMailAddress[0];
                    for (int i = 0; i < envCheck.cc.Count(); i++)
                    {
                        if (i < cc.Count())
                            cc.ElementAt(i).Merge(envCheck.cc.ElementAt(i));
                        else
                            cc = cc.Append(new K2eMailAddress(envCheck.cc.ElementAt(i)));
                    }
                }
                if (envCheck.bcc != null)
                {
                    if (bcc == null)
                        bcc = new K2eMailAddress[0];
                    for (int i = 0; i < envCheck.bcc.Count(); i++)
                    {
                        if (i < bcc.Count())
                            bcc.ElementAt(i).Merge(envCheck.bcc.ElementAt(i));
                        else
                            bcc = bcc.Append(new K2eMailAddress(envCheck.bcc.ElementAt(i)));
                    }
                }
                // A missing day is created as a copy of envCheck's day, so this object never
                // shares a day instance with envCheck; an existing day is merged into instead.
                if (envCheck.anyday != null)
                {
                    if (anyday == null)
                        anyday = new K2CheckServiceDay(envCheck.anyday);
                    else
                        anyday.Merge(envCheck.anyday);
                }
                if (envCheck.monday != null)
                {
                    if (monday == null)
                        monday = new K2CheckServiceDay(envCheck.monday);
                    else
                        monday.Merge(envCheck.monday);
                }
                if (envCheck.tuesday != null)
                {
                    if (tuesday == null)
                        tuesday = new K2CheckServiceDay(envCheck.tuesday);
                    else
                        tuesday.Merge(envCheck.tuesday);
                }
                if (envCheck.wednesday != null)
                {
                    if (wednesday == null)
                        wednesday = new K2CheckServiceDay(envCheck.wednesday);
                    else
                        wednesday.Merge(envCheck.wednesday);
                }
                if (envCheck.thursday != null)
                {
                    if (thursday == null)
                        thursday = new K2CheckServiceDay(envCheck.thursday);
                    else
                        thursday.Merge(envCheck.thursday);
                }
                if (envCheck.friday != null)
                {
                    if (friday == null)
                        friday = new K2CheckServiceDay(envCheck.friday);
                    else
                        friday.Merge(envCheck.friday);
                }
                if (envCheck.saturday != null)
                {
                    if (saturday == null)
                        saturday = new K2CheckServiceDay(envCheck.saturday);
                    else
                        saturday.Merge(envCheck.saturday);
                }
                if (envCheck.sunday != null)
                {
                    if (sunday == null)
                        sunday = new K2CheckServiceDay(envCheck.sunday);
                    else
                        sunday.Merge(envCheck.sunday);
                }
            }
        }

    }

    /// <summary>
    /// One day's entry: a list of time ranges, optional like every member of the tree.
    /// </summary>
    public class K2CheckServiceDay
    {
        /// <summary>
        /// Filled by ToBeSaved and read by K2CheckWinService.ToBeSaved; excluded from JSON.
        /// </summary>
        [JsonIgnore]
        public bool m_SameAsReference = false;

        /// <summary>
        /// Null until used; AddTime and Merge create an empty array before appending.
        /// </summary>
        public IEnumerable<K2CheckServiceTime> times { get; set; } = null;
        public void AddTime(K2CheckServiceTime time)
        {
            if (times == null)
                times = new K2CheckServiceTime[0];
            times = times.Append(time);
        }

        /// <summary>
        /// A day with a null or empty times list counts as null, so ToBeSaved returns null for it.
        /// </summary>
        public bool IsNull()
        {
            return (times == null || times.Count() == 0);
        }

        /// <summary>
        /// Builds the day to persist by pairing the three times lists by index, like the address
        /// lists of the service. It returns null when no time survives. m_SameAsReference is true
        /// only if bIgnoreRef is true and every kept time matches its reference.
        /// </summary>
        internal static K2CheckServiceDay ToBeSaved(K2CheckServiceDay k2SettingsRef,
                                                    bool bIgnoreRef,
                                                    K2CheckServiceDay k2Settings,
                                                    K2CheckServiceDay k2SettingsCurr,
                                                    ref bool bChanged)
        {
            if (k2SettingsRef == null)
                k2SettingsRef = new K2CheckServiceDay();
            if (k2Settings == null)
                k2Settings = new K2CheckServiceDay();
            if (k2SettingsCurr == null)
                k2SettingsCurr = new K2CheckServiceDay();

            K2CheckServiceDay toBeSaved = new K2CheckServiceDay();

            // Day Timings:
            {
                // The longest of the three lists sets how many index positions are compared.
                int iCount = 0;
                if (k2Settings.times != null)
                    iCount = k2Settings.times.Count();
                if (k2SettingsRef.times != null && k2SettingsRef.times.Count() > iCount)
                    iCount = k2SettingsRef.times.Count();
                if (k2SettingsCurr.times != null && k2SettingsCurr.times.Count() > iCount)
                    iCount = k2SettingsCurr.times.Count();
                if (iCount > 0)
                {
                    toBeSaved.times = new K2CheckServiceTime[0];
                    bool bAllAsReferences = true;
                    for (int iIndex = 0; iIndex < iCount; iIndex++)
                    {
                        // Each time is passed the constant true as its flag argument, whatever
                        // bIgnoreRef is.
                        var element = K2CheckServiceTime.ToBeSaved((k2SettingsRef.times != null && iIndex < k2SettingsRef.times.Count()) ? k2SettingsRef.times.ElementAt(iIndex) : null,
                                                                   true,
                                                                   (k2Settings.times != null && iIndex < k2Settings.times.Count()) ? k2Settings.times.ElementAt(iIndex) : null,
                                                                   (k2SettingsCurr.times != null && iIndex < k2SettingsCurr.times.Count()) ? k2SettingsCurr.times.ElementAt(iIndex) : null,
                                                                   ref bChanged);
                        if (element != null)
                        {
                            toBeSaved.times = toBeSaved.times.Append(element);
                            bAllAsReferences &= element.m_SameAsReference;
                        }
                    }
                    // When every kept time matches its reference, times becomes null. The IsNull
                    // check below then returns null for the whole day, so a day that fully matches
                    // is not saved at all.
                    if (bAllAsReferences)
                        toBeSaved.times = null;
                }
            }
            
            // Day: is null?
            if (toBeSaved.IsNull())
                return null;

            // Starts from bIgnoreRef and is cleared by any null or non-matching time still in the
            // list.
            toBeSaved.m_SameAsReference = bIgnoreRef;
            if (toBeSaved.m_SameAsReference && toBeSaved.times != null)
            {
                foreach (var time in toBeSaved.times)
                    if (time == null || !time.m_SameAsReference)
                        toBeSaved.m_SameAsReference = false;
            }
            return toBeSaved;
        }

        public K2CheckServiceDay() { }
        /// <summary>
        /// Copies refDay through Merge, so each time becomes a new instance and a null argument
        /// gives an empty day.
        /// </summary>
        public K2CheckServiceDay(K2CheckServiceDay refDay)
        {
            Merge(refDay);
        }

        /// <summary>
        /// Merges times by position. Existing entries take envDay's values in place, extra entries
        /// are appended as copies, and a null envDay or null times list changes nothing.
        /// </summary>
        public void Merge(K2CheckServiceDay envDay)
        {
            if (envDay != null && envDay.times != null)
            {
                if (times == null)
                    times = new K2CheckServiceTime[0];
                for (int i = 0; i < envDay.times.Count(); i++)
                {
                    if (i < times.Count())
                        times.ElementAt(i).Merge(envDay.times.ElementAt(i));
                    else
                        times = times.Append(new K2CheckServiceTime(envDay.times.ElementAt(i)));
                }
            }
        }
    }

    /// <summary>
    /// A single time range; both ends are optional nullable TimeSpans.
    /// </summary>
    public class K2CheckServiceTime
    {
        [JsonIgnore]
        public bool m_SameAsReference = false;

        /// <summary>
        /// Null means this end is unset; Merge only overwrites an end when the incoming value is
        /// non-null.
        /// </summary>
        public TimeSpan? from { get; set; } = null;
        public TimeSpan? to { get; set; } = null;

        /// <summary>
        /// A range is null only when both ends are missing; one set end is enough to keep it.
        /// </summary>
        public bool IsNull()
        {
            return (from == null && to == null);
        }

        /// <summary>
        /// Each end is resolved separately by K2SettingsAPI.ToBeSaved from the three matching
        /// values. The result is null if both ends come back null. The matching flag compares the
        /// resolved ends with k2SettingsRef.
        /// </summary>
        internal static K2CheckServiceTime ToBeSaved(K2CheckServiceTime k2SettingsRef,
                                                     bool bIgnoreRef,
                                                     K2CheckServiceTime k2Settings,
                                                     K2CheckServiceTime k2SettingsCurr,
                                                     ref bool bChanged)
        {
            if (k2SettingsRef == null)
                k2SettingsRef = new K2CheckServiceTime();
            if (k2Settings == null)
                k2Settings = new K2CheckServiceTime();
            if (k2SettingsCurr == null)
                k2SettingsCurr = new K2CheckServiceTime();

            K2CheckServiceTime toBeSaved = new K2CheckServiceTime();

            // Service: from
            toBeSaved.from = K2SettingsAPI.ToBeSaved(k2SettingsRef.from,
                                           bIgnoreRef,
                                           k2Settings.from,
                                           k2SettingsCurr.from,
                                           ref bChanged);
            // Service: to
            toBeSaved.to = K2SettingsAPI.ToBeSaved(k2SettingsRef.to,
                                         bIgnoreRef,
                                         k2Settings.to,
                                         k2SettingsCurr.to,
                                         ref bChanged);

            // Service: is null?
            if (toBeSaved.IsNull())
                return null;

            // Each end must either equal the reference value or be null on both sides. For
            // example, with reference 08:00 to 17:00 and bIgnoreRef true, a result of 08:00 to
            // 17:00 matches. A result of 08:00 with a null to does not match, since the reference
            // to is 17:00.
            toBeSaved.m_SameAsReference = (bIgnoreRef &&
               ((toBeSaved.from != null && k2SettingsRef.from != null && toBeSaved.from.Value == k2SettingsRef.from.Value) || (toBeSaved.from == null && k2SettingsRef.from == null)) &&
               ((toBeSaved.to != null && k2SettingsRef.to != null && toBeSaved.to.Value == k2SettingsRef.to.Value) || (toBeSaved.to == null && k2SettingsRef.to == null)));
            return toBeSaved;
        }

        public K2CheckServiceTime() { }
        public K2CheckServiceTime(K2CheckServiceTime refTime)
        {
            Merge(refTime);
        }

        /// <summary>
        /// Overlay, not replace. Merging from null, to 18:00 into 08:00 to 17:00 gives 08:00 to
        /// 18:00, because only non-null incoming ends are copied.
        /// </summary>
        public void Merge(K2CheckServiceTime envTime)
        {
            if (envTime != null)
            {
                if (envTime.from != null)
                    from = envTime.from.Value;
                if (envTime.to != null)
                    to = envTime.to.Value;
            }
        }
    }
}
