<?xml version="1.0" encoding="utf-8"?>
<!-- FAK report: per FAK institution, the persons' FAK incomes by workplace canton, with a total
     per canton and for the institution. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:fo="http://www.w3.org/1999/XSL/Format"
                xmlns:sd="http://www.brirelio.ch/schema/sd/20130514/SalaryDeclaration" exclude-result-prefixes="sd">
  <xsl:include href="page-attributes.xsl"/>
  <xsl:include href="text-attributes.xsl"/>
  <xsl:include href="Common.xsl"/>

  <xsl:variable name="messages" select="document('FakReport-messages.xml')/*"/>

  <xsl:template name="content">
    <xsl:call-template name="header"/>
    <xsl:for-each select="//sd:Institutions/sd:FAK-CAF">
      <xsl:variable name="id" select="@institutionID"/>
      <xsl:variable name="salaries" select="//sd:FAK-CAF-Salary[@institutionIDRef = $id]"/>
      <xsl:call-template name="institution"/>
      <fo:table xsl:use-attribute-sets="table" space-before="5mm">
        <fo:table-column column-width="10%"/>
        <fo:table-column column-width="26%"/>
        <fo:table-column column-width="18%"/>
        <fo:table-column column-width="26%"/>
        <fo:table-column column-width="20%"/>
        <fo:table-header>
          <fo:table-row>
            <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'canton'"/></xsl:call-template>
            <xsl:call-template name="person-head"/>
            <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'FAK-CAF-Income'"/></xsl:call-template>
          </fo:table-row>
        </fo:table-header>
        <fo:table-body>
          <xsl:for-each select="$salaries[not(../../sd:Work/sd:WorkplaceCanton = preceding::sd:FAK-CAF-Salary[@institutionIDRef = $id]/../../sd:Work/sd:WorkplaceCanton)]">
            <xsl:variable name="canton" select="string(../../sd:Work/sd:WorkplaceCanton)"/>
            <xsl:variable name="ofCanton" select="$salaries[../../sd:Work/sd:WorkplaceCanton = $canton]"/>
            <xsl:for-each select="$ofCanton">
              <fo:table-row>
                <xsl:call-template name="cell"><xsl:with-param name="value" select="$canton"/></xsl:call-template>
                <xsl:call-template name="person-cells"/>
                <xsl:call-template name="cell"><xsl:with-param name="value" select="sd:FAK-CAF-Income"/><xsl:with-param name="align" select="'end'"/></xsl:call-template>
              </fo:table-row>
            </xsl:for-each>
            <xsl:call-template name="total">
              <xsl:with-param name="label" select="$canton"/>
              <xsl:with-param name="salaries" select="$ofCanton"/>
            </xsl:call-template>
          </xsl:for-each>
          <xsl:call-template name="total"><xsl:with-param name="salaries" select="$salaries"/></xsl:call-template>
        </fo:table-body>
      </fo:table>
    </xsl:for-each>
  </xsl:template>

  <!-- A total row: "Total" and the label, then the sum of the salaries' FAK incomes. -->
  <xsl:template name="total">
    <xsl:param name="label"/>
    <xsl:param name="salaries"/>
    <fo:table-row font-weight="bold">
      <fo:table-cell xsl:use-attribute-sets="cell" number-columns-spanned="4">
        <fo:block>
          <xsl:call-template name="msg"><xsl:with-param name="key" select="'total'"/></xsl:call-template>
          <xsl:value-of select="concat(' ', $label)"/>
        </fo:block>
      </fo:table-cell>
      <xsl:call-template name="cell"><xsl:with-param name="value" select="format-number(sum($salaries/sd:FAK-CAF-Income), '0.00')"/><xsl:with-param name="align" select="'end'"/></xsl:call-template>
    </fo:table-row>
  </xsl:template>
</xsl:stylesheet>
