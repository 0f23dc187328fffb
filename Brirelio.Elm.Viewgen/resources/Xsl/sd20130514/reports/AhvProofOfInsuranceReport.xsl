<?xml version="1.0" encoding="utf-8"?>
<!-- AHV proof of insurance: one page per person with AHV salaries, showing the company, the
     person's AHV institution, the person and the AHV income per period. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:fo="http://www.w3.org/1999/XSL/Format"
                xmlns:sd="http://www.brirelio.ch/schema/sd/20130514/SalaryDeclaration" exclude-result-prefixes="sd">
  <xsl:include href="page-attributes.xsl"/>
  <xsl:include href="text-attributes.xsl"/>
  <xsl:include href="Common.xsl"/>

  <xsl:variable name="messages" select="document('AhvProofOfInsuranceReport-messages.xml')/*"/>

  <xsl:template name="content">
    <xsl:for-each select="//sd:Staff/sd:Person[sd:AHV-AVS-Salaries]">
      <fo:block>
        <xsl:if test="position() > 1"><xsl:attribute name="break-before">page</xsl:attribute></xsl:if>
        <xsl:call-template name="header"/>
        <xsl:for-each select="//sd:Institutions/sd:AHV-AVS[@institutionID = current()/sd:AHV-AVS-Salaries/sd:AHV-AVS-Salary/@institutionIDRef]">
          <xsl:call-template name="institution"/>
        </xsl:for-each>
        <fo:block xsl:use-attribute-sets="heading">
          <xsl:value-of select="concat(sd:Particulars/sd:Lastname, ', ', sd:Particulars/sd:Firstname)"/>
        </fo:block>
        <xsl:call-template name="field"><xsl:with-param name="key" select="'ssn'"/><xsl:with-param name="value" select="sd:Particulars//sd:SV-AS-Number"/></xsl:call-template>
        <xsl:call-template name="field"><xsl:with-param name="key" select="'birth'"/><xsl:with-param name="value" select="sd:Particulars/sd:DateOfBirth"/></xsl:call-template>
        <fo:table xsl:use-attribute-sets="table" space-before="5mm">
          <fo:table-column column-width="50%"/>
          <fo:table-column column-width="50%"/>
          <fo:table-header>
            <fo:table-row>
              <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'period'"/></xsl:call-template>
              <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'AHV-AVS-Income'"/></xsl:call-template>
            </fo:table-row>
          </fo:table-header>
          <fo:table-body>
            <xsl:for-each select="sd:AHV-AVS-Salaries/sd:AHV-AVS-Salary">
              <fo:table-row>
                <xsl:call-template name="cell"><xsl:with-param name="value" select="concat(sd:Period/sd:from, ' - ', sd:Period/sd:until)"/></xsl:call-template>
                <xsl:call-template name="cell"><xsl:with-param name="value" select="sd:AHV-AVS-Income"/><xsl:with-param name="align" select="'end'"/></xsl:call-template>
              </fo:table-row>
            </xsl:for-each>
          </fo:table-body>
        </fo:table>
      </fo:block>
    </xsl:for-each>
  </xsl:template>
</xsl:stylesheet>
