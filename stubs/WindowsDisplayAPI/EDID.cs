// 替身：EDIDParser 的 EDID 与 Descriptors.StringDescriptor（真实库解析显示器的 EDID 数据）
// 按 EDID 1.x 的格式解析：头、校验和、厂商代码、产品代码、序列号、生产日期、文字描述块；数据不是有效的 EDID 时抛出异常
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EDIDParser.Descriptors;

namespace EDIDParser
{
    public class EDID
    {
        private static readonly byte[] Header = { 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x00 };
        private readonly byte[] data;

        public EDID(byte[] data)
        {
            if (data == null || data.Length < 128 || !data.Take(8).SequenceEqual(Header))
            {
                throw new ArgumentException("The provided data does not contain a valid EDID header.");
            }
            if (data.Take(128).Sum(b => b) % 256 != 0)
            {
                throw new ArgumentException("The provided EDID data checksum is invalid.");
            }
            this.data = data;
        }

        public string ManufacturerCode
        {
            get
            {
                int v = (data[8] << 8) | data[9];
                return new string(new[] { (char)('A' - 1 + ((v >> 10) & 0x1F)), (char)('A' - 1 + ((v >> 5) & 0x1F)), (char)('A' - 1 + (v & 0x1F)) });
            }
        }

        public uint ProductCode => (uint)(data[10] | (data[11] << 8));

        public uint SerialNumber => BitConverter.ToUInt32(data, 12);

        public DateTime ManufactureDate
        {
            get
            {
                var date = new DateTime(1990 + data[17], 1, 1);
                return data[16] >= 1 && data[16] <= 54 ? date.AddDays(7 * (data[16] - 1)) : date;
            }
        }

        /// <summary>
        /// 四个 18 字节描述块中的文字描述（名称、序列号、文字）
        /// </summary>
        public IEnumerable<EDIDDescriptor> Descriptors
        {
            get
            {
                for (int offset = 54; offset < 126; offset += 18)
                {
                    if (data[offset] == 0 && data[offset + 1] == 0 && (data[offset + 3] == 0xFC || data[offset + 3] == 0xFE || data[offset + 3] == 0xFF))
                    {
                        var text = Encoding.ASCII.GetString(data, offset + 5, 13).Split('\n')[0].TrimEnd();
                        yield return new StringDescriptor((StringDescriptorType)data[offset + 3], text);
                    }
                }
            }
        }

        public override string ToString()
        {
            return $"{ManufacturerCode} {ProductCode:X4} {SerialNumber} {ManufactureDate:yyyy-MM-dd}";
        }
    }
}

namespace EDIDParser.Descriptors
{
    public abstract class EDIDDescriptor { }

    public enum StringDescriptorType
    {
        MonitorName = 0xFC,
        UnspecifiedText = 0xFE,
        MonitorSerialNumber = 0xFF
    }

    public class StringDescriptor : EDIDDescriptor
    {
        internal StringDescriptor(StringDescriptorType type, string value)
        {
            Type = type;
            Value = value;
        }

        public StringDescriptorType Type { get; private set; }
        public string Value { get; private set; }

        public override string ToString()
        {
            return $"{Type}: {Value}";
        }
    }
}
