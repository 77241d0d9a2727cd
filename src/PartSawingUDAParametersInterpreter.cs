/*
 * Derives four flags from a PartSawingUDAParameters instance, telling whether the start or end has
 * a saw cut or a bevel cut. A flag is set when either of its two top values differs from 90. The
 * flags are computed once in the constructor and never refreshed, so later changes to the
 * parameters are not reflected.
 */
namespace BranoTec
{
    public class PartSawingUDAParametersInterpreter
    {        
        /// <summary>
        /// Must equal the default set by PartSawingUDAParameters.SetValuesToDefault, or untouched
        /// parameters would read as cuts.
        /// </summary>
        const double defaultValue = 90;
        bool hasBevelCutAtBegin;
        bool hasBevelCutAtEnd;
        PartSawingUDAParameters __parameters;
        bool hasSawCutAtBegin;
        bool hasSawCutAtEnd;

        public PartSawingUDAParametersInterpreter(PartSawingUDAParameters parameters)
        {
            this.SetVariablesToDefault();
            this.__parameters = parameters;
            // Initialize only ORs into the flags, so the reset above must run first; a null
            // parameters object throws here on the first property read.
            this.Initialize();            
        }

        private void SetVariablesToDefault()
        {
            this.hasSawCutAtBegin = false;
            this.hasSawCutAtEnd = false;
            this.hasBevelCutAtBegin = false;
            this.hasBevelCutAtEnd = false;
        }
        private void Initialize()
        {
            // Only the top values are read; bottom values never affect the flags. For example,
            // StartTopSaw1 = 45 and StartTopSaw2 = 90 make hasSawCutAtBegin true.
            this.hasSawCutAtBegin |= !pelnovel.Compare.EQ(this.__parameters.StartTopSaw1, defaultValue);
            this.hasSawCutAtBegin |= !pelnovel.Compare.EQ(this.__parameters.StartTopSaw2, defaultValue);
            this.hasSawCutAtEnd |= !pelnovel.Compare.EQ(this.__parameters.EndTopSaw1, defaultValue);
            this.hasSawCutAtEnd |= !pelnovel.Compare.EQ(this.__parameters.EndTopSaw2, defaultValue);

            this.hasBevelCutAtBegin |= !pelnovel.Compare.EQ(this.__parameters.StartTopBevel1, defaultValue);
            this.hasBevelCutAtBegin |= !pelnovel.Compare.EQ(this.__parameters.StartTopBevel2, defaultValue);
            this.hasBevelCutAtEnd |= !pelnovel.Compare.EQ(this.__parameters.EndTopBevel1, defaultValue);
            this.hasBevelCutAtEnd |= !pelnovel.Compare.EQ(this.__parameters.EndTopBevel2, defaultValue);

        }

        public bool HasBevelCutAtBegin
        { get { return this.hasBevelCutAtBegin; } }

        public bool HasBevelCutAtEnd
        { get { return this.hasBevelCutAtEnd; } }

        public bool HasSawCutAtBegin
        { get { return this.hasSawCutAtBegin; } }

        public bool HasSawCutAtEnd
        { get { return this.hasSawCutAtEnd; } }
    }
}
