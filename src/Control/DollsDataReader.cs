/*
 * Reads doll records out of the running game's memory. GetJuniorDolls finds the process id, asks
 * getStartAddress for the block address only when none is cached, then reads the whole block in
 * one call and cuts it into equal slices for the Doll constructor. getStartAddress probes the
 * address range and uses NameParser.IsName to confirm a candidate. The process id and the found
 * address are kept in fields, so each call depends on the state left by the previous one.
 */
using System;
using System.Collections.Generic;
using DollmasJuvenileResearch.Utility;
using log4net;
using System.Reflection;

namespace DollmasJuvenileResearch.Control
{
    /// <summary>
    /// Finds the doll block in the game process and cuts it into records. The block address is
    /// searched for once for each game process and then cached.
    /// </summary>
    public class DollsDataReader
    {
        private ILog _logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Id seen on the previous call, compared with the current id to decide whether the cached
        /// address still holds; zero is treated as no process.
        /// </summary>
        private uint _procId;
        public string ProcessName = Properties.Settings.Default.ProcessName;

        /// <summary>
        /// Address of the first record's name field, or 0 while unknown; a value of 0 forces a new
        /// search.
        /// </summary>
        private UInt32 _activeDollsStartAddress = 0;
        public List<Model.Doll> GetJuniorDolls()
        {
            uint dollMemoryLength = Properties.Settings.Default.MemoryDollLength;
            uint startAddressInDolls = Properties.Settings.Default.MemoryDollStartAddress;
            uint count = Properties.Settings.Default.ReadDollsCount;
            uint startAddress = Properties.Settings.Default.MemoryStartAddress;
            uint endAddress = Properties.Settings.Default.MemoryEndAddress;


            uint procId = ProcessUtil.GetProcessId(ProcessName);
            if (procId != _procId)
            {
                // A restarted game holds its block elsewhere, so search again.
                _activeDollsStartAddress = 0;
            }
            // The id is stored before the zero check, so after a failed call the next call with a
            // live process sees a changed id and searches again.
            _procId = procId;
            if (_procId == 0)
            {
                throw new Exceptions.DollmasJuvenileResearchException(Properties.Resources.E001_NoProcess);
            }

            if (_activeDollsStartAddress == 0)
            {
                // The search steps by the size of the whole block (record length times count), so
                // any block of that size contains at least one probed address.
                _activeDollsStartAddress = getStartAddress(_procId, startAddress, endAddress, dollMemoryLength * count, startAddressInDolls);
            }
            if (_activeDollsStartAddress == 0)
            {
                throw new Exceptions.DollmasJuvenileResearchException(Properties.Resources.E002_CantFindDollsInfo);
            }
            // The result holds two characters per byte, which is why every offset and length below
            // is doubled.
            var mem = ProcessUtil.GetMemory(_procId, _activeDollsStartAddress, dollMemoryLength * count);
            var list = new List<Model.Doll>();
            for (int i = 0; i < count; i++)
            {
                // With a record length of 800, record 2 starts at character 3200 and takes 1600
                // characters.
                list.Add(new Model.Doll(mem.Substring(i * (int)dollMemoryLength *2, (int)dollMemoryLength*2)));
            }
            return list;
        }
        /// <summary>
        /// This and GetMasterDolls return a new empty list without touching the process or the
        /// cache.
        /// </summary>
        public List<Model.Doll> GetSeniorDolls()
        {
            return new List<Model.Doll>();
        }
        public List<Model.Doll> GetMasterDolls()
        {
            return new List<Model.Doll>();
        }

        /// <summary>
        /// For each probe, backs down to the lowest readable address within one interval below it
        /// by halving steps, then tests the name bytes at that point plus nameAddress, returning
        /// that sum on success.
        /// </summary>
        private uint getStartAddress(uint procId,uint startAddress, uint endAddress, uint interval, uint nameAddress)
        {
            for (uint address = startAddress; address < endAddress; address += interval)
            {
                // A one-byte read is enough to tell whether the probe address is mapped at all.
                var mem = ProcessUtil.GetMemory(procId, address, 1);
                if (string.IsNullOrEmpty(mem))
                {
                    _logger.DebugFormat("{0:X8}:Can not read memory.", address);
                    // メモリが読めないときはスキップ.
                    continue;
                }

                // 起点に近いものから処理する.ので、近いブロックが読みだせてたらそこからスタンバイ.
                var halfInterval = interval / 2;
                var memFore = ProcessUtil.GetMemory(procId, address - halfInterval, halfInterval);
                var memBack = ProcessUtil.GetMemory(procId, address, halfInterval);
                if (string.IsNullOrEmpty(memFore) && string.IsNullOrEmpty(memBack))
                {
                    // 前後半がどちらも空なので、そのインターバルはスキップ.
                    _logger.DebugFormat("{0:X8}:Can not read part of block.", address);
                    continue;
                }
                // 半分ごとに読み進める.
                uint dynamicAddress = address;
                // Each step tries to extend the readable span down by half the previous step. With
                // an interval of 1600 and memory readable from 700 bytes below: 800 fails, 400
                // succeeds, 200 succeeds, 100 succeeds, then every smaller step fails until the
                // step reaches 0, the one-byte try fails, and the loop breaks at address minus
                // 700.
                for (var loop=0; dynamicAddress > (address - interval - 1); ++loop)
                {
                    var halvedInterval = (uint)(interval * Math.Pow(0.5, loop + 1));

                    var delta = halvedInterval;
                    // A zero step would retry the same address forever, so the last steps move one
                    // byte at a time.
                    if (delta == 0) delta = 1;
                    if (!string.IsNullOrEmpty(ProcessUtil.GetMemory(procId, dynamicAddress - delta, address - (dynamicAddress - delta))))
                    {
                        // 読みだせるのでスタンバイ
                        dynamicAddress -= delta;
                    }
                    else
                    {
                        if (halvedInterval == 0)
                        {
                            // intervalが0ということは終わったはずである.
                            break;
                        }
                    }
                }

                _logger.DebugFormat("StartAddress:{0:X8}", address);
                // The 40 bytes checked are the same span that Doll maps to Name.
                if (NameParser.IsName(ProcessUtil.GetMemory(procId, dynamicAddress + nameAddress, 40)))
                {
                    return dynamicAddress + nameAddress;
                }

                _logger.DebugFormat("{0:X8}:Not dolls block.", address);
            }
            // 0 tells GetJuniorDolls that nothing was found, which it reports as E002.
            return 0;
        }

    }
}
