using HotelBackend.Tizen.BLL;

namespace HotelBackend.Tizen2018.BLL
{
    /// <summary>
    /// An operation on a 2018/2020 Tizen clone (ProductCloneInfo.txt names a T-KTM2 S/W). Its files are kept as
    /// they are, like those of the other Tizen clones, so it runs the same operation.
    /// </summary>
    public abstract class TizenClone2018
    {
        private readonly TizenClone clone;

        protected TizenClone2018(TizenClone clone)
        {
            this.clone = clone;
        }

        public int Execute()
        {
            return clone.Execute();
        }
    }

    public class LoadTizenClone2018 : TizenClone2018
    {
        public LoadTizenClone2018(string inputPath, string outputPath)
            : base(new LoadTizenClone(inputPath, outputPath))
        {
        }
    }

    public class SaveTizenClone2018 : TizenClone2018
    {
        public SaveTizenClone2018(string inputPath, string outputPath)
            : base(new SaveTizenClone(inputPath, outputPath))
        {
        }
    }

    public class SaveTizenProperties2018 : TizenClone2018
    {
        public SaveTizenProperties2018(string region, string model, string swName, string outputPath)
            : base(new SaveTizenProperties(region, model, swName, outputPath))
        {
        }
    }

    public class SaveTizenEPG2018 : TizenClone2018
    {
        public SaveTizenEPG2018(string year, string model, string inputPath, string outputPath, string ipgType)
            : base(new SaveTizenEPG(year, model, inputPath, outputPath, ipgType))
        {
        }
    }
}
